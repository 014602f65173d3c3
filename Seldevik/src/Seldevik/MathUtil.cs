/*
 * Small integer helpers: a generic swap, plus the greatest common divisor by Euclid's remainder
 * loop, which the least common multiple uses.
 */
using Microsoft.Win32;

namespace Seldevik
{
    public static class MathUtil
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            T c = a;
            a = b;
            b = c;
        }
        public static int Gcd(int a, int b)
        {
            if (a == b) return a;
            // Puts the larger value first; Gcd(4, 6) becomes (6, 4), then 6%4=2 and 4%2=0, so it
            // returns 2.
            if (a < b)
                Swap(ref a, ref b);

            while (true)
            {
                int c = a % b;
                if (c == 0) return b;
                a = b;
                b = c;
            }
        }
        public static int Lcm(int a, int b) => (a * b) / Gcd(a, b);
    }
}
