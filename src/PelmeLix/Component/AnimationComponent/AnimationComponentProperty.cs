/*
 * Holds the animation component's saved settings and writes them, plus a Version key, into one
 * flat JSON object. Reading delegates straight to AnimationInfoProperty.
 */
using LitJson;
using UnityEngine;
namespace PelmeLix
{
    public class AnimationComponentProperty : SRComponentProperty<IAnimationComponent>
    {
        private string _version = "0.2";

        public override void Serialize(JsonData content)
        {
            if (AnimationProperty != null)
            {
                AnimationProperty.Serialize(content);
            }

            // AnimationInfoProperty.DeSerialize reads the clip list only when this Version key is
            // present.
            WriteValue(content, "Version", _version);
        }

        public override void DeSerialize(JsonData content)
        {
            AnimationProperty.DeSerialize(content);
        }

        public AnimationInfoProperty AnimationProperty { get; set; } = new AnimationInfoProperty();
    }
}
