// Stand-in for the CommonLang library (outside code): walking an object graph through its fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CommonLang.Property
{
    public static class PropertyUtil
    {
        /// <summary>owner and field are null for the root; field is null for a list element (owner = the list).</summary>
        internal delegate void FieldVisitor(object owner, FieldInfo field, object value, string path);

        public static void CollectFieldTypeValues<T>(object obj, List<T> list)
        {
            VisitFields(obj, (owner, field, value, path) =>
            {
                if (value is T) list.Add((T)value);
            });
        }

        /// <summary>Visits every field value and list element reachable from root; each object is visited and entered once.</summary>
        internal static void VisitFields(object root, FieldVisitor visit)
        {
            Walk(null, null, root, "", visit, new HashSet<object>(new IdentityComparer()));
        }

        internal static List<FieldInfo> GetAllFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                fields.InsertRange(0, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            return fields;
        }

        private static void Walk(object owner, FieldInfo field, object obj, string path, FieldVisitor visit, HashSet<object> done)
        {
            bool leaf = obj == null || obj is string || obj is Delegate || obj.GetType().IsPrimitive || obj.GetType().IsEnum;
            if (!leaf && !done.Add(obj)) return;
            visit(owner, field, obj, path);
            if (leaf) return;
            if (obj is IEnumerable)
            {
                int i = 0;
                foreach (object e in (IEnumerable)obj)
                {
                    Walk(obj, null, e, path + "[" + i++ + "]", visit, done);
                }
                return;
            }
            foreach (FieldInfo f in GetAllFields(obj.GetType()))
            {
                Walk(obj, f, f.GetValue(obj), path.Length == 0 ? f.Name : path + "." + f.Name, visit, done);
            }
        }

        private class IdentityComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
