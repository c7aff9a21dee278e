/*
 * Fixed-capacity byte store with a fill count, tail. It appends at the end and removes from the
 * front by shifting the remaining bytes left. Data returns the backing array itself, and only
 * indexes below Size hold live bytes.
 */
using System;

namespace SOLVOTIX.IO
{
    public class SimpleBuffer
    {
        // Allocate memory regardless whether there are actual data
        private byte[] data;

        // The index of the buffer, at which data will be put next.
        private int tail;

        public SimpleBuffer(int maxSize)
        {
            data = new byte[maxSize];
            tail = 0; // Empty buffer
        }

        public int MaxSize
        {
            get => data.Length;
        }

        public int Size
        {
            get => tail;
        }

        public byte[] Data
        {
            get => data;
        }

        public void PushBack(byte[] new_data)
        {
            if (new_data.Length > MaxSize)
            {
                throw new ArgumentException("Size of the data to be pushed cannot be larger than the size of the buffer");
            }

            // A chunk that fits MaxSize but not the space left after tail makes Array.Copy throw
            // before tail moves.
            Array.Copy(new_data, 0, data, tail, new_data.Length);
            tail += new_data.Length;
        }

        /// <summary>
        /// idx_end must be below Size. With Size 10 and idx_end 3, N is 4, bytes 4..9 move to 0..5
        /// and Size becomes 6.
        /// </summary>
        public void RemoveUntil(int idx_end)
        {
            // Number of elements to be removed
            int N = idx_end + 1;

            // Changed Size
            int changed_size;

            // Make to 0 to removed elements
            for (int i = 0; i < N; i++)
            {
                data[i] = 0;
            }

            // Recalculate the size of the buffer
            changed_size = Size - N;
            for (int i = 0; i < changed_size; i++)
            {
                // The shift overwrites the zeroed slots below changed_size. Slots from
                // changed_size up to the old tail keep their former bytes.
                data[i] = data[i + idx_end + 1];
            }
            tail = changed_size;
        }

        public void Clear()
        {
            // Make all to 0
            for (int i = 0; i < MaxSize; i++)
            {
                data[i] = 0;
            }

            // Size = 0
            this.tail = 0;
        }
    }
}
