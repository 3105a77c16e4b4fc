/*
 * Settings that name a role part, an animation and whether it plays automatically. They are
 * written to JSON under their property names and read back with empty strings and false as
 * defaults.
 */
namespace PelmeLix
{
    public class SRRolePartsAutoPlay : SRPropertyBase
    {
        /// <summary>
        /// Not included in Serialize or DeSerialize. Callers assign it directly.
        /// </summary>
        public IRolePartsComponent RolePartComponent;

        public string RolePartsName { get; set; }

        public string AnimationName { get; set; }

        public bool IsAutoPlay { get; set; }

        public override void Serialize(LitJson.JsonData json)
        {
            WriteValue(json, nameof(RolePartsName), RolePartsName);
            WriteValue(json, nameof(AnimationName), AnimationName);
            WriteValue(json, nameof(IsAutoPlay), IsAutoPlay);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            RolePartsName = ReadString(json, nameof(RolePartsName), "");
            AnimationName = ReadString(json, nameof(AnimationName), "");
            IsAutoPlay = ReadBoolean(json, nameof(IsAutoPlay), false);
        }
    }
}
