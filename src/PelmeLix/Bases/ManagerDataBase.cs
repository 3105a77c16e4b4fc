/*
 * Declares LitJson serialization for manager data. The ref overload can replace the caller's
 * JsonData.
 */
using LitJson;

namespace PelmeLix
{
    public interface IManagerDataBase
    {
        void DeSerialize(JsonData json);
        void Serialize(JsonData json);
        void Serialize(ref JsonData json);
    }
}
