// Stand-in for UnityEngine.Keyframe (Unity engine, not available here): one key of an AnimationCurve.
namespace UnityEngine
{
	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;
		int m_TangentMode;

		public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; m_TangentMode = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; m_TangentMode = 0; }

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
	}
}
