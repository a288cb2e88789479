/*
 * Builds a Google login packet from a token and an auth code given on the command line, then
 * encodes and decodes it. It plays the server by decrypting the login body with the private key.
 * Exit code 1 means wrong arguments.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Jallelix;
using Jallelix.Messages;
using Jallelix.Security;

// Usage: dotnet run --project Jallelix/example -- <64 hex chars> <auth code>
if (args.Length != 2) {
	Console.Error.WriteLine("usage: <64 upper-case hex characters> <auth code>");
	return 1;
}

// The server's part: a 1024-bit key pair whose public half the client knows as base64.
using var serverKey = System.Security.Cryptography.RSA.Create(1024);
var parameters = serverKey.ExportParameters(true);
// The public key is the modulus bytes followed by the exponent bytes, in base64.
var publicKey = new PublicKey(Convert.ToBase64String(parameters.Modulus.Concat(parameters.Exponent).ToArray()));

var encoder = new PacketEncoder();
var bytes = encoder.Encode(new Packet(1, new Token(args[0]), new IMessage[] { LoginRequest.Google(publicKey, args[1]) }));
Console.WriteLine("encoded size: " + bytes.Length + " bytes");

var packet = encoder.Decode(bytes);
Console.WriteLine("token: " + packet.SessionToken);
foreach (var message in packet.Messages) {
	message.Switch()
		.Case<LoginRequest>(request => {
			// A 1024-bit key works in 128-byte blocks, so each block is decrypted on its own and
			// the results are joined.
			var body = request.EncryptedBody.Chunk(128).SelectMany(block => serverKey.Decrypt(block, RSAEncryptionPadding.Pkcs1)).ToArray();
			Console.WriteLine(request.Authenticator + " login body: " + Encoding.UTF8.GetString(body));
		})
		.Default(other => Console.WriteLine("other message: " + other.GetType().Name));
}
return 0;
