/*
 * Checks packets both through PacketEncoder and straight from bytes. It covers round trips,
 * refusal of bad input, the encrypted Google login body, first-match dispatch in message Switch,
 * and Token parsing and equality.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Jallelix;
using Jallelix.Messages;
using Jallelix.Security;
using Xunit;

public class ProtocolTests {
	/// <summary>
	/// 64 hex digits make a 32-byte token, in upper case as Token prints it back.
	/// </summary>
	const String Hex = "00112233445566778899AABBCCDDEEFF0123456789ABCDEFFEDCBA9876543210";

	// The server's messages as they come over the wire: id, token, count, then each message id and fields.
	static Packet ServerPacket() {
		// Packet id 7, then the token's bytes taken two hex digits at a time, then the message
		// bytes.
		var bytes = new Byte[] { 7 }.Concat(new Token(Hex).ToString().Chunk(2).Select(h => Convert.ToByte(new String(h), 16)))
			.Concat(new Byte[] { 4, 12, 0x0B, 25, 17, (Byte)AuthenticatorTypeId.Google, 18, 0x01 }).ToArray();
		// Read straight from the raw bytes, with no encoder in between.
		return new Packet(new BinaryReader(new MemoryStream(bytes)));
	}

	static Packet RoundTrip(Packet packet) {
		var encoder = new PacketEncoder();
		return encoder.Decode(encoder.Encode(packet));
	}

	[Fact]
	public void PacketSurvivesEncodeAndDecode() {
		var decoded = RoundTrip(ServerPacket());
		Assert.Equal(7, decoded.Id);
		// The == operator compares token values, not references.
		Assert.True(decoded.SessionToken == new Token(Hex));
		Assert.Equal(new[] { typeof(LoginResponse), typeof(LoginRequiredMessage), typeof(RemoveCredentialRequest), typeof(RemoveCredentialResponse) },
			decoded.Messages.Select(m => m.GetType()));
		Assert.Equal(LoginResponse.ResultCode.InvalidAccessToken, ((LoginResponse)decoded.Messages[0]).Result);
		Assert.Equal(RemoveCredentialResponse.ResultCode.AlreadyRemoved, ((RemoveCredentialResponse)decoded.Messages[3]).Result);
	}

	[Fact]
	public void BadBytesAreRefused() {
		// A prefix of 300 source bytes, where one compressed byte gives at most 255.
		Assert.Throws<InvalidDataException>(() => new PacketEncoder().Decode(new Byte[] { 0xAC, 0x02, 0x00 }));
		// One message with the unknown id 99.
		var packet = new MemoryStream(new Byte[] { 0 }.Concat(new Byte[32]).Concat(new Byte[] { 1, 99 }).ToArray());
		Assert.Throws<InvalidDataException>(() => new Packet(new BinaryReader(packet)));
	}

	[Fact]
	public void GoogleLoginBodyDecryptsWithPrivateKey() {
		using (var rsa = System.Security.Cryptography.RSA.Create(1024)) {
			var parameters = rsa.ExportParameters(true);
			var key = new PublicKey(Convert.ToBase64String(parameters.Modulus.Concat(parameters.Exponent).ToArray()));
			// The 150 characters plus the rest make a JSON body longer than the 117 bytes that one
			// 1024-bit PKCS#1 block can hold, so the body takes two 128-byte blocks. The quote and
			// é check that escaping survives the round trip.
			var authCode = new String('x', 150) + "\"é";
			var packet = RoundTrip(new Packet(1, Token.Empty, new IMessage[] { LoginRequest.Google(key, authCode) }));

			var request = (LoginRequest)packet.Messages.Single();
			Assert.Equal(AuthenticatorTypeId.Google, request.Authenticator);
			Assert.True(request.RegisterIfNotExist);
			Assert.Equal(2 * 128, request.EncryptedBody.Length);
			var body = request.EncryptedBody.Chunk(128).SelectMany(block => rsa.Decrypt(block, RSAEncryptionPadding.Pkcs1)).ToArray();
			Assert.Equal(authCode, System.Text.Json.JsonDocument.Parse(body).RootElement.GetProperty("AuthCode").GetString());
		}
	}

	[Fact]
	public void MessageSwitchRunsOnlyTheFirstMatchingCase() {
		var seen = new StringBuilder();
		foreach (var message in RoundTrip(ServerPacket()).Messages) {
			// Case<IMessage> matches every message, so the cases after it never run, and Default
			// runs only when no case matched.
			message.Switch()
				.Case<LoginResponse>(m => seen.Append("response;"))
				.Case<IMessage>(m => seen.Append("any " + m.GetType().Name + ";"))
				.Case<LoginRequiredMessage>(m => seen.Append("never;"))
				.Default(m => seen.Append("never;"));
			message.Switch()
				.Case<RemoveCredentialResponse>(m => seen.Append("removed " + m.Result + ";"))
				.Default(m => seen.Append("default;"));
		}
		Assert.Equal("response;default;any LoginRequiredMessage;default;any RemoveCredentialRequest;default;"
			+ "any RemoveCredentialResponse;removed AlreadyRemoved;", seen.ToString());
	}

	[Fact]
	public void TokenParsesPrintsAndCompares() {
		var token = new Token(Hex);
		Assert.Equal(Hex, token.ToString());
		Assert.True(token != Token.Empty);
		Assert.False(token == new Token(Hex.Replace('F', 'E')));
		Assert.True(token == new Token(Hex));
		// The equality operators treat null as equal to Token.Empty.
		Assert.True(null == Token.Empty);
		Assert.True((Token)null != token);
	}
}
