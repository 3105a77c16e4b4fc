/*
 * Holds the SolidInfo that describes a view range component and writes or reads it as JSON for
 * that component.
 */
using LitJson;

namespace PelmeLix.ViewRangeComponent
{
	public class ViewRangeComponentProperty : SRComponentProperty<IViewRangeComponent>
	{
		private SolidInfo _viewRangeInfo = new SolidInfo();

		public SolidInfo ViewRangeInfo
		{
			get { return _viewRangeInfo; }
			set { _viewRangeInfo = value; }
		}


		public SolidInfo GetComponentData()
		{
            return _viewRangeInfo;
        }

		public void SetComponentData(SolidInfo data)
		{
            _viewRangeInfo = data;
		}


		public override void Serialize(JsonData content)
		{
            // The component hook runs first, even when no info is held; only the write is skipped
            // when the info is null.
            Component?.SetPropertyData();
 
            if (_viewRangeInfo==null) return;
            
            _viewRangeInfo.Serialize(content);    
		}

		public override void DeSerialize(JsonData content)
		{
            if (content is null) return;
            
            // Recreated if null so DeSerialize always has a target.
            if (_viewRangeInfo == null)
                _viewRangeInfo = new SolidInfo();   
            
            _viewRangeInfo.DeSerialize(content);
        }
	}
}
