using System;

namespace Devart.Compression {
	/// <summary>
	/// Packs a block in the BriefLZ format: the first byte as is, then literals and matches told
	/// apart by tag bits. Tag bits come in 16-bit little-endian words read from the high bit down,
	/// each word placed in the output where the unpacker runs out of bits. A match is a 1 bit, its
	/// length less 2 and its offset's high part plus 2 as gamma codes, then the offset's low byte;
	/// a literal is a 0 bit and the byte.
	/// </summary>
	/// <exclude/>
	public sealed class BriefLZ : IDisposable {
		const int HashBits = 16;
		const int MinMatch = 4;
		const int MaxChain = 16;
		// The longest token, a match, takes at most 64 tag bits (four words) and one byte.
		const int MaxTokenLen = 9;

		int[] head = new int[1 << HashBits];
		int[] prev = new int[0];

		byte[] output;
		int outPos;
		int tagPos;
		int tag;
		int bitsLeft;

		/// <summary>
		/// Packs <paramref name="length"/> bytes of <paramref name="source"/> into
		/// <paramref name="destination"/>.
		/// </summary>
		/// <returns>The packed length, or -1 when the packed data would not be smaller than the
		/// source or would not fit in the destination.</returns>
		public int Pack(byte[] source, byte[] destination, int length) {
			int limit = Math.Min(destination.Length, length - 1);
			if (limit < 1) {
				return -1;
			}
			if (prev.Length < length) {
				prev = new int[length];
			}
			Array.Fill(head, -1);

			output = destination;
			outPos = 0;
			tagPos = -1;
			bitsLeft = 0;

			output[outPos++] = source[0];
			Insert(source, 0, length);

			int i = 1;
			while (i < length) {
				if (outPos + MaxTokenLen > limit) {
					return -1;
				}

				int bestLen = 0;
				int bestPos = 0;
				if (i + MinMatch <= length) {
					int max = length - i;
					int cand = head[Hash(source, i)];
					for (int depth = MaxChain; cand >= 0 && depth > 0 && bestLen < max; depth--) {
						if (source[cand + bestLen] == source[i + bestLen]) {
							int len = 0;
							while (len < max && source[cand + len] == source[i + len]) {
								len++;
							}
							if (len > bestLen) {
								bestLen = len;
								bestPos = cand;
							}
						}
						cand = prev[cand];
					}
				}

				if (bestLen >= MinMatch) {
					int offset = i - bestPos - 1;
					PutBit(1);
					PutGamma(bestLen - 2);
					PutGamma((offset >> 8) + 2);
					output[outPos++] = (byte)offset;
					for (int end = i + bestLen; i < end; i++) {
						Insert(source, i, length);
					}
				}
				else {
					PutBit(0);
					output[outPos++] = source[i];
					Insert(source, i, length);
					i++;
				}
			}

			if (tagPos >= 0) {
				StoreTag(tag << bitsLeft);
			}
			output = null;
			return outPos;
		}

		static int Hash(byte[] data, int pos) {
			uint v = (uint)(data[pos] | data[pos + 1] << 8 | data[pos + 2] << 16 | data[pos + 3] << 24);
			return (int)((v * 2654435761u) >> (32 - HashBits));
		}

		void Insert(byte[] data, int pos, int length) {
			if (pos + MinMatch <= length) {
				int h = Hash(data, pos);
				prev[pos] = head[h];
				head[h] = pos;
			}
		}

		void PutBit(int bit) {
			if (bitsLeft == 0) {
				if (tagPos >= 0) {
					StoreTag(tag);
				}
				tagPos = outPos;
				outPos += 2;
				tag = 0;
				bitsLeft = 16;
			}
			tag = (tag << 1) | bit;
			bitsLeft--;
		}

		// Writes the bits of value below its highest one, from the top down, each followed by 1
		// when more bits follow and 0 after the last. value must be 2 or more.
		void PutGamma(int value) {
			int mask = 1;
			while (mask <= value >> 2) {
				mask <<= 1;
			}
			for (; mask > 0; mask >>= 1) {
				PutBit((value & mask) != 0 ? 1 : 0);
				PutBit(mask > 1 ? 1 : 0);
			}
		}

		void StoreTag(int value) {
			output[tagPos] = (byte)value;
			output[tagPos + 1] = (byte)(value >> 8);
		}

		public void Dispose() {
			head = null;
			prev = null;
			output = null;
		}
	}
}
