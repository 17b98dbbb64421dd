/*
 * Builds fixed-length UTF-8 string fields, copies marshalled structs to and from byte arrays, and
 * decodes zero-padded text.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Tool
{
    public class SocketHelper
    {
        public static Int16 GetSize(Object obj)
        {
            return (Int16)Marshal.SizeOf(obj);
        }

        public static Byte[] GetByte(string str, int len)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // The field is len bytes: the UTF-8 text is zero-padded, or cut at the last whole
                // character that fits.
                Byte[] bytes = new Byte[len];
                Byte[] text = Encoding.UTF8.GetBytes(str);
                int count = Math.Min(text.Length, len);
                // Steps back over continuation bytes (top bits 10). For example, "a中文" is 7 bytes:
                // with len 3 the count drops to 1 and only "a" is copied, while with len 4 text[4]
                // starts 文, so "a中" is kept.
                while (count < text.Length && count > 0 && (text[count] & 0xC0) == 0x80)
                    count--;
                Array.Copy(text, bytes, count);
                return bytes;
            }
            // Null or empty input gives null, not a zero-filled field.
            return null;
        }

        public static void GetCodeByte(string str, out byte[] bytes)
        {
            //支持数字字母下划线
            bytes = new byte[16];
            // GetByte's result replaces the new array, so the caller gets null for empty input.
            bytes = GetByte(str, 16);
        }
        public static void GetNameByte(string str, out byte[] bytes)
        {
            //支持中文字母数字下划线
            bytes = new byte[256];
            bytes = GetByte(str, 256);
        }

        public static Byte[] RawSerialize(Object obj)
        {
            int RawSize = Marshal.SizeOf(obj);
            IntPtr RawDatas = Marshal.AllocHGlobal(RawSize);
            Marshal.StructureToPtr(obj, RawDatas, false);
            Byte[] RawDataBytes = new Byte[RawSize];
            Marshal.Copy(RawDatas, RawDataBytes, 0, RawSize);
            Marshal.FreeHGlobal(RawDatas);
            return RawDataBytes;
        }

        public static object RawDeserialize(byte[] rawdatas, Type anytype)
        {
            int rawsize = Marshal.SizeOf(anytype);
            // Input shorter than the struct gives null; any bytes past it are ignored.
            if (rawsize > rawdatas.Length)
                return null;
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anytype);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }
        public static string DecodeByteHex(byte[] strDecode, int len)
        {
            if (len == 0)
                return string.Empty;
            // Every zero byte in the array is dropped, not just trailing ones.
            return Encoding.UTF8.GetString(strDecode.Where(x => x != 0).ToArray());
        }
    }
}
