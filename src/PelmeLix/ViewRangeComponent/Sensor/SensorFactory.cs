/*
 * Lazily created shared factory that maps a sensor type to a new sensor; only Sphere is handled,
 * and any other type logs an error and returns null.
 */
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
	internal class SensorFactory
	{
		private static SensorFactory _inst;

		public static SensorFactory Inst
		{
			get { return _inst ?? (_inst = new SensorFactory()); }
		}

		public ISensorBase Create(ESensorType type)
		{
			ISensorBase s = null;
			switch (type)
			{
				case ESensorType.Sphere:
					s = new SphereSensor();
					break;
				default:
					DebugUtil.Log("无法创建对应类型的实例。","red");
					break;
			}

			return s;
		}
	}
}
