// Stand-in for the CommonLang library (outside code): makes structurally equal parts of two objects shared.
using System.Collections;
using System.Reflection;

namespace CommonLang.Property.Modeling
{
    public static class UmlUtils
    {
        /// <summary>Points b's class-typed fields at a's objects where they are structurally equal; true when any was re-pointed.</summary>
        public static bool StructEquationBalancer(object a, object b)
        {
            if (a == null || b == null || ReferenceEquals(a, b) || a.GetType() != b.GetType()) return false;
            bool changed = false;
            foreach (FieldInfo field in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType.IsValueType || field.FieldType == typeof(string)) continue;
                object va = field.GetValue(a);
                object vb = field.GetValue(b);
                if (va == null || vb == null || ReferenceEquals(va, vb)) continue;
                if (StructEquals(va, vb))
                {
                    field.SetValue(b, va);
                    changed = true;
                }
                else if (va is IList && vb is IList)
                {
                    IList la = (IList)va, lb = (IList)vb;
                    for (int i = 0; la.Count == lb.Count && i < la.Count; i++)
                    {
                        changed |= StructEquationBalancer(la[i], lb[i]);
                    }
                }
                else
                {
                    changed |= StructEquationBalancer(va, vb);
                }
            }
            return changed;
        }

        private static bool StructEquals(object x, object y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null || x.GetType() != y.GetType()) return false;
            if (x is string || x.GetType().IsPrimitive || x.GetType().IsEnum) return x.Equals(y);
            if (x is IList)
            {
                IList lx = (IList)x, ly = (IList)y;
                if (lx.Count != ly.Count) return false;
                for (int i = 0; i < lx.Count; i++)
                {
                    if (!StructEquals(lx[i], ly[i])) return false;
                }
                return true;
            }
            foreach (FieldInfo field in PropertyUtil.GetAllFields(x.GetType()))
            {
                if (!StructEquals(field.GetValue(x), field.GetValue(y))) return false;
            }
            return true;
        }
    }
}
