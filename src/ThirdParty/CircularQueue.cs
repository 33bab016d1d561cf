/*
 * A first-in, first-out queue kept in an array used as a ring. head marks the oldest item and tail
 * marks the slot for the next one, and both wrap around modulo Capacity. Enqueue on a full queue
 * logs a warning and doubles the array. Dequeue on an empty queue logs an error and returns
 * default(T).
 */
using UnityEngine;
namespace ThirdParty
{
    public class CircularQueue<T>
    {
        private T[ ] array;

        private int head;

        private int tail;

        public CircularQueue ( int InCapacity )
        {

            Capacity = InCapacity;

            array = new T[ Capacity ];

            head = tail = Count = 0;

        }

        public int Count { get; private set; }

        public int Capacity { get; private set; }

        public void Clear ( )
        {

            head = tail = Count = 0;

            for ( int i = 0 ; i < Capacity ; i++ )
            {

                array[ i ] = default (T);

            }

        }

        public void Enqueue ( T InItem )
        {

            if ( Count == Capacity )
            {

                UnityEngine.Debug.LogWarning ( $"Circular queue is full!" );

                var resized = new T[ Capacity * 2 ];

                for ( int i = 0 ; i < Count ; i++ )
                {

                    // Items are copied in queue order, so head can restart at 0. For example,
                    // capacity 4 with head at 2 copies slots 2, 3, 0 and 1 into slots 0 to 3, and
                    // tail then becomes 4.
                    resized[ i ] = array[ ( head + i ) % Capacity ];

                }

                array = resized;

                head = 0;

                tail = Capacity;

                Capacity *= 2;

            }

            array[ tail ] = InItem;

            tail = ( tail + 1 ) % Capacity;

            Count++;

        }

        public T Dequeue ( )
        {

            if ( 0 == Count )
            {

                UnityEngine.Debug.LogError ( $"Circular queue is empty!" );

                return default (T);

            }

            var item = array[ head ];

            // Resetting the slot to default releases the reference held by the queue.
            array[ head ] = default (T);

            head = ( head + 1 ) % Capacity;

            Count--;

            return item;

        }

        public override string ToString ( )
        {

            string result = "<";

            // Prints every slot in array order, not queue order, with empty slots shown as
            // default.
            for ( int i = 0 ; i < Capacity ; i++ )
            {

                result = result + array[ i ] + ",";

            }

            return result;

        }

    }


}
