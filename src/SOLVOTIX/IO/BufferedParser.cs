/*
 * Gathers serial bytes in a SimpleBuffer and pulls out the newest complete fixed-size packet. The
 * caller pushes each received chunk and then calls Parse. Parse hands the whole backing array and
 * a start offset to parseFunc, which signals success with a non-negative return. On success the
 * packet and every byte before it are discarded. If no window matches, the buffer is emptied.
 */
namespace SOLVOTIX.IO
{
    public class BufferedParser
    {
        private SimpleBuffer buf;
        private int packetSize; // Should be constant
        private ParseFunc parseFunc;

        public BufferedParser(int _bufferSize, int _packetSize, ParseFunc _parseFunc)
        {
            buf = new SimpleBuffer(_bufferSize);
            packetSize = _packetSize;
            parseFunc = _parseFunc;
        }

        public void PushReceivedDataToBuf(byte[] new_in)
        {
            // Store to buf
            buf.PushBack(new_in);
        }

        public bool IsThereEnoughDataToParse()
        {
            // There are enough data to parse
            if (buf.Size >= packetSize)
                return true;
            else
                return false;
        }

        private void DeleteParsedDataIncludingDataReceivedBefore(int idx_last_data_parsed)
        {
            buf.RemoveUntil(idx_last_data_parsed);
        }

        public bool Parse()
        {
            if (!IsThereEnoughDataToParse())
            {
                return false;
            }


            // buf = |...|A|B|C(last)|

            for (int last_idx_of_data = buf.Size - 1; last_idx_of_data - packetSize + 1 >= 0; last_idx_of_data--)
            {
                // buf = [...p...|A|B|C(last)|] : last_idx_of_data is 'p'
                int started_idx_of_data = last_idx_of_data - packetSize + 1;

                // parseFunc sees the full array, including stale bytes past Size, so it must read
                // only packetSize bytes from the offset.
                int parse_res = parseFunc(buf.Data, started_idx_of_data);

                // Success Case
                if (parse_res >= 0)
                {
                    // Only bytes up to the packet's last index go, so data after the matched
                    // packet stays for the next call.
                    DeleteParsedDataIncludingDataReceivedBefore(last_idx_of_data);
                    return true;
                }
            }
            
            /*buf = [...........unproper 'packetSize').....]
                               _                        _
                               |____________________|
                                mustBeRemovedIndex */

            // Fail
            buf.Clear();

            return false;
        }
    }
}
