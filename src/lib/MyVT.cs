/*
 * A growable list with the method names of the Java Vector that the ported code calls; elements
 * shift down on removal, so a loop by index that removes the current element skips the next one.
 */
using System.Collections.Generic;

namespace lib
{
    public class MyVT<T> : List<T>
    {
        public void addElement(T o)
        {
            Add(o);
        }

        public T elementAt(int index)
        {
            return this[index];
        }

        public int size()
        {
            return Count;
        }

        public void removeElement(T o)
        {
            Remove(o);
        }

        public void removeElementAt(int index)
        {
            RemoveAt(index);
        }

        public T firstElement()
        {
            return this[0];
        }

        public T lastElement()
        {
            return this[Count - 1];
        }
    }
}
