/*
 * Holds five single-letter values. The second constructor copies them field by field from an
 * QuariVikPushItemExt and throws NullReferenceException on a null item.
 */
using Common.Timing;

namespace Common.EQ
{
    public class QuariVikPushItem
    {
        public int u { get; set; }
        public int m { get; set; }
        public int e { get; set; }
        public char a { get; set; }
        public int d { get; set; }

        public QuariVikPushItem() { }
        
        public QuariVikPushItem(QuariVikPushItemExt item)
        {
            u = item.u;
            m = item.m;
            e = item.e;
            a = item.a;
            d = item.d;
        }
    }
}
