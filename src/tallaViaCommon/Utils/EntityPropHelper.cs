using System.Collections.Generic;

namespace tallaViaCommon.Utils
{
    /// <summary>
    /// Copies properties between an entity T and its ORM row S; each key of the map names a
    /// property of T, its value the property of S.
    /// </summary>
    public static class EntityPropHelper<T, S>
    {
        public static void CopyProp(S from, T to, Dictionary<string, string> map)
        {
            foreach (KeyValuePair<string, string> pair in map)
            {
                typeof(T).GetProperty(pair.Key).SetValue(to, typeof(S).GetProperty(pair.Value).GetValue(from));
            }
        }

        public static void CopyProp(T from, S to, Dictionary<string, string> map)
        {
            foreach (KeyValuePair<string, string> pair in map)
            {
                typeof(S).GetProperty(pair.Value).SetValue(to, typeof(T).GetProperty(pair.Key).GetValue(from));
            }
        }
    }
}
