/*
 * Generic contract that converts an object to and from a value of type T.
 */
namespace Mimenia.SDK
{
    public interface ISerializable<T>
    {
        T Serialize();

        void Deserialize(T data);
    }
}
