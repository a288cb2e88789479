using System.IO;
using UnityEngine;

namespace Billing {
    /// <summary>
    /// Opens a text resource that ships with the game.
    /// </summary>
    public class NativeStoreBridge : IReaderFactory {
        public TextReader OpenReader(string name) {
            return new StringReader(((TextAsset)Resources.Load(name)).text);
        }
    }
}
