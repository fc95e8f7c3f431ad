/*
 * Reassembles reader data that arrives in pieces: a piece that comes within 901 ticks of the
 * previous one is appended, and a later piece starts a new buffer. ScanBuilder does this for text
 * in StrBuffASCII, and DataBuilder does it for bytes in RawBytes, with PrevLng as the fill length.
 * Both share PrevTicks, which SetTimeStamp refreshes after each piece.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace BuffMgr
{
    public class ReaderBuffMgr
    {
        public static string StrBuffASCII = "";
        public static byte[] RawBytes = new byte[2000];

        public static int count = 0;
        public static int PrevLng = 0;
        private static int PrevTicks = 0;


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         public static void ScanBuilder(string StrLatestData, int IntTickTime)
        {
            // IntTickTime must be on the Environment.TickCount scale, since PrevTicks comes from
            // SetTimeStamp and not from the value passed in.
            if ((IntTickTime - PrevTicks) <= 901)
            {
                StrBuffASCII = StrBuffASCII + StrLatestData;
            }
            else
            {
                StrBuffASCII = StrLatestData;
            }

            SetTimeStamp();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         public static void DataBuilder(Byte[] buffer, int IntTickTime)
        {
            try
            {

                // Example: 10 bytes at tick 1000 and then 8 bytes at tick 1500 (a gap of 500) put
                // the second piece at offset 10, so PrevLng becomes 18. A piece at tick 3000
                // instead overwrites from offset 0 and sets PrevLng to 8.
                if ((IntTickTime- PrevTicks) <= 901)
                {
                    if (count == 0)
                    {
                        Array.Copy(buffer, 0, RawBytes, 0, buffer.Length);
                        PrevLng += buffer.Length;
                    }
                    if (count > 0)
                    {
                        Array.Copy(buffer, 0, RawBytes, PrevLng, buffer.Length);
                        PrevLng += buffer.Length;
                    }
                    // count is never reset, so the count == 0 case applies only to the first call.
                    count++;
                }
                else
                {
                    Array.Copy(buffer, 0, RawBytes, 0, buffer.Length);
                    PrevLng = buffer.Length;
                    count++;
                }
                SetTimeStamp();
            }
            catch
            {
                Array.Resize(ref buffer, 18);
               
                byte[] ASCII_Test = new byte[18] { 0x01, 0x02, 0x5D,0x4D, 0x25, 0x4E, 0x52, 0x3F,0x3B, 0x4E, 0x52, 0x3F,0x25, 0x4E, 0x52, 0x3F,0x03, 0x04 };
                Array.Copy(buffer, 0, ASCII_Test, 0, ASCII_Test.Length);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         public static void SetTimeStamp()
        {
            PrevTicks = Environment.TickCount;
        }
    }
}
