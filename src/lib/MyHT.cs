/*
 * A hash table with the Java Hashtable's put and get; get gives the default value (null for
 * classes) when the key is absent.
 */
using System.Collections.Generic;

namespace lib
{
    public class MyHT<K, V> : Dictionary<K, V>
    {
        public void put(K key, V value)
        {
            this[key] = value;
        }

        public V get(K key)
        {
            V value;
            TryGetValue(key, out value);
            return value;
        }
    }
}
