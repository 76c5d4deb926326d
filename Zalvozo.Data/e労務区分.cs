/*
 * Holds six int constants numbered 1 to 6, which any int-typed field or parameter can take
 * directly.
 */
namespace Zalvozo.Data

{
    public static class e労務区分
    {
        public const int 昼間 = 1;
        public const int 夜間 = 2;
        public const int 深夜 = 3;
        public const int 昼夜 = 4;
        public const int 冬期 = 5;
        public const int その他 = 6;    
    }
}
