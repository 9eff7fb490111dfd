/*
 * Combines dictionaries: Merge writes every pair from its second argument into the first,
 * overwriting on key clashes. For example, {a:1,b:2} merged with {b:3,c:4} gives {a:1,b:3,c:4},
 * and the first dictionary itself is changed and returned. AddOrReplace sets one pair the same way.
 */
using System.Collections.Generic;

namespace Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static Dictionary<TKey, TValue> Merge<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> destination)
        {
            foreach (var kvp in destination)
            {
                if (source.ContainsKey(kvp.Key))
                {
                    source[kvp.Key] = kvp.Value;
                }
                else
                {
                    source.Add(kvp.Key, kvp.Value);
                }
            }

            return source;
        }

        public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key, TValue value)
        {
            source[key] = value;
        }

        public static Dictionary<TKey, TValue> UnionJoin<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> destination)
        {
            // Copies source first, so neither input is changed and a new dictionary is returned.
            return new Dictionary<TKey, TValue>(source).Merge(destination);
        }
    }
}
