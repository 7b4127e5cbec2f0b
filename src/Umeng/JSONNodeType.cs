/*
 * JSON node kinds numbered from 1, so a default value of 0 matches no named kind.
 */
namespace Umeng
{
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7
    }
}
