using System;

namespace Devart.Compression {
	/// <exclude/>
	public sealed class BriefLZ : IDisposable {
		public BriefLZ() {
		}

		public int Pack(byte[] source, byte[] destination, int length) {
			return -1;
		}

		public void Dispose() {
		}
	}
}
