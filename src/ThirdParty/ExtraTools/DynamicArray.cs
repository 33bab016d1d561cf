/*
 * Declares a generic class, DynamicArray<T>, that has no members.
 */
namespace ThirdParty.ExtraTools
{
    public class DynamicArray<T>
    {
    }
}
