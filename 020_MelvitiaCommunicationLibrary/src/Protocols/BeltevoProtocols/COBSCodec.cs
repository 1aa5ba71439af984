using System;
using System.IO;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    /// <summary>
    /// Encoded data contain the frame detect character (':'), which only starts a frame.
    /// </summary>
    public class CobsDecodeFrameDetectFoundException : Exception
    {
        public CobsDecodeFrameDetectFoundException() : base("Frame detect character found in COBS encoded data.")
        {
        }
    }

    /// <summary>
    /// Consistent Overhead Byte Stuffing of Beltevo protocols packets. A frame is the frame detect
    /// character ':' followed by the COBS encoded packet: the packet is stuffed so that it holds
    /// no zero byte and every stuffed byte is then XORed with ':', so that the encoded bytes never
    /// hold ':'. The frame has no terminator.
    /// </summary>
    public static class COBSCodec
    {
        public const byte FRAME_DETECT = 0x3A; // ':'

        /// <summary>
        /// Encodes <paramref name="src"/> and puts the frame detect character before it.
        /// </summary>
        public static byte[] EncodeAndPrependFrameDetect(byte[] src)
        {
            if (src == null)
            {
                throw new ArgumentNullException(nameof(src));
            }

            using (MemoryStream dst = new MemoryStream(src.Length + src.Length / 254 + 2))
            {
                dst.WriteByte(FRAME_DETECT);

                int codePos = (int)dst.Position;
                byte code = 1;
                dst.WriteByte(0); // place of code

                for (int i = 0; i < src.Length; i++)
                {
                    if (src[i] == 0)
                    {
                        FinishBlock(dst, codePos, code);
                        codePos = (int)dst.Position;
                        code = 1;
                        dst.WriteByte(0);
                    }
                    else
                    {
                        dst.WriteByte((byte)(src[i] ^ FRAME_DETECT));
                        code++;

                        if (code == 0xFF)
                        {
                            FinishBlock(dst, codePos, code);
                            codePos = (int)dst.Position;
                            code = 1;
                            dst.WriteByte(0);
                        }
                    }
                }

                FinishBlock(dst, codePos, code);

                return dst.ToArray();
            }
        }

        private static void FinishBlock(MemoryStream dst, int codePos, byte code)
        {
            long pos = dst.Position;
            dst.Position = codePos;
            dst.WriteByte((byte)(code ^ FRAME_DETECT));
            dst.Position = pos;
        }

        /// <summary>
        /// Decodes the frame <paramref name="src"/>; a leading frame detect character is skipped.
        /// </summary>
        public static byte[] DecodePacket(byte[] src)
        {
            if (src == null)
            {
                throw new ArgumentNullException(nameof(src));
            }

            int off = (src.Length > 0 && src[0] == FRAME_DETECT) ? 1 : 0;

            byte[] dst;
            Decode(src, off, (uint)(src.Length - off), out dst);
            return dst;
        }

        /// <summary>
        /// Decodes <paramref name="len"/> encoded bytes from <paramref name="off"/>. Encoded data
        /// cut short decode to the bytes they hold so far.
        /// </summary>
        public static void Decode(byte[] src, int off, uint len, out byte[] dst)
        {
            if (src == null)
            {
                throw new ArgumentNullException(nameof(src));
            }

            if (off < 0 || off + len > src.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(len));
            }

            int end = off + (int)len;

            using (MemoryStream res = new MemoryStream((int)len))
            {
                int i = off;
                while (i < end)
                {
                    if (src[i] == FRAME_DETECT)
                    {
                        throw new CobsDecodeFrameDetectFoundException();
                    }

                    int code = src[i++] ^ FRAME_DETECT;

                    for (int j = 1; j < code && i < end; j++)
                    {
                        if (src[i] == FRAME_DETECT)
                        {
                            throw new CobsDecodeFrameDetectFoundException();
                        }

                        res.WriteByte((byte)(src[i++] ^ FRAME_DETECT));
                    }

                    if (code < 0xFF && i < end)
                    {
                        res.WriteByte(0);
                    }
                }

                dst = res.ToArray();
            }
        }
    }
}
