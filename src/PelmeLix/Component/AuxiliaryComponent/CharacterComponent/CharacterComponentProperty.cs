/*
 * Stores the character controller settings and maps them to a flat JSON object. SRCharacterInfo
 * holds the state, center, and size and movement limits. CharacterComponentProperty wraps it and
 * adds a Version key on write.
 */
using LitJson;
using UnityEngine;
using System;

namespace PelmeLix
{
    [Serializable]
    public class SRCharacterInfo:SRPropertyBase
    {
        public ICharacterComponent Component;


        public Vector3 Center = new Vector3(0,0,0) ;
        /// <summary>
        /// 1 means the controller is enabled and 0 means disabled, as RefreshShow and
        /// EnableController use it.
        /// </summary>
        public int State = 1;
        public double SlopeLimit = 45f;
        public double StepOffset = 0.3f;
        public double SkinWidth = 0.08f;
        public double MinMoveDistance = 0.001f;
        public double Radius = 0.5f;
        public double Height = 2f;

       

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "State", State);
            // The center is written under the key CharacterCenter, not Center, and DeSerialize
            // reads the same key.
            WriteVector3FrString(json, "CharacterCenter", Center);
            WriteValue(json, "SlopeLimit", SlopeLimit);
            WriteValue(json, "StepOffset", StepOffset);
            WriteValue(json, "SkinWidth", SkinWidth);
            WriteValue(json, "MinMoveDistance", MinMoveDistance);
            WriteValue(json, "Radius", Radius);
            WriteValue(json, "Height", Height);
        }

        public override void DeSerialize(JsonData json)
        {
            // Unlike the field initializers, these reads pass no fallback values. A missing key
            // gives whatever the read helper returns rather than the defaults above.
            State = ReadInteger(json, "State");
            Center = ReadVector3FrString(json, "CharacterCenter");
            SlopeLimit = ReadFloat(json, "SlopeLimit");
            StepOffset = ReadFloat(json, "StepOffset");
            SkinWidth = ReadFloat(json, "SkinWidth");
            MinMoveDistance = ReadFloat(json, "MinMoveDistance");
            Radius = ReadFloat(json, "Radius");
            Height = ReadFloat(json, "Height");
        }

    }


    /// <summary>
    /// 角色信息类
    /// </summary>
    public class CharacterComponentProperty : SRComponentProperty<ICharacterComponent>
    {


        private string _version = "0.2";

        public SRCharacterInfo CharacterDataInfo { get; set; } = new SRCharacterInfo();

        public override void Serialize(JsonData json)
        {
            if (CharacterDataInfo != null)
            {
                CharacterDataInfo.Serialize(json);
            }

            WriteValue(json, "Version", _version);
        }

        public override void DeSerialize(JsonData json)
        {
            // The Version key written by Serialize is not checked on read.
            if (CharacterDataInfo != null)
            {
                CharacterDataInfo.DeSerialize(json);
            }
            
        }


    }
}
