using UnityEngine;

using System;

[RequireComponent(typeof(CurveMaterialList))]
public class CurvyVariationOverTime : MonoBehaviour {
	[Serializable]
	private class CurveAxis {
		[SerializeField]
		public Vector2 axis = Vector2.zero;
		[SerializeField][Range(0.1f,10000.0f)]
		public float lenght = 1024.0f;
		[SerializeField]
		public AnimationCurve interpolation;
		private float m_distance = 0.0f;
		public float distance {
			get { return m_distance; }
			set { m_distance = value; }
		}
	}
	private int m_shaderCurvePropertyHash;
	
	[SerializeField]
	private CurveAxis[] m_interpolation;

	private CurveMaterialList _materialList = null;
	private float m_distance = 0.0f;
	private Vector4 m_curve;
	private GameObject _target = null;
	public GameObject Target { set { _target = value; } }
	public void Reset() {
		UpdateCurvyMaterials(Vector4.zero);
		// Reading ShaderID ReWrite BackMaterial Data
		m_shaderCurvePropertyHash = Shader.PropertyToID("_curveAxis");
	}
	void Start () {
		_materialList = GetComponent<CurveMaterialList>();
	}
	
	// Reading ShaderID ReWrite BackMaterial Data
	void Awake(){
		m_shaderCurvePropertyHash = Shader.PropertyToID("_curveAxis");
		// Reset can come before Start.
		_materialList = GetComponent<CurveMaterialList>();
		
	}
	void Update () {
		if(_target != null) {
			OnGameDistanceUpdated(_target.transform.position.z);
		} else if(Game.Instance != null && Game.Instance.getGameState() == eGameState.Racing && Game.Instance.getPlayerBike() != null) {
			// A target is picked up only once a race is running and the player bike exists, so
			// tracking starts on the next frame.
			_target = Game.Instance.getPlayerBike();
		} 
	}
	void OnDestroy() {
		UpdateCurvyMaterials(Vector4.zero);
	}
	void OnGameStarted() {
	}
	private Vector2 SolveCurveAxis(CurveAxis curve) {
		Vector2 result = Vector2.zero;
		
		AnimationCurve ac = curve.interpolation;
		if(ac.length > 0) {
			// Wraps the phase into the span of the last key so the bend repeats. For example, with
			// the last key at 1 a phase of 2.3 becomes 0.3. A last key at 0 has no span to wrap.
			while(ac.keys[ac.length-1].time > 0 && curve.distance >= ac.keys[ac.length-1].time) {
				curve.distance -= ac.keys[ac.length-1].time;
			}
			
			result = curve.axis * ac.Evaluate(curve.distance);
		}
		return result;
	}
	private void UpdateCurvyMaterials(Vector4 curve) {
		var materials = _materialList.GetMaterials();
		
		for (int i = 0; i < materials.Count; i++)
		{
			// Reading ShaderID ReWrite BackMaterial Data
			materials[i].material.SetVector(m_shaderCurvePropertyHash, curve);
		}
	}
	private void OnGameDistanceUpdated(float distance) {
		// Only the change since the last frame is used. On the first call m_distance is 0, so diff
		// equals the whole z position.
		float diff = distance - m_distance;
		m_distance = distance;
		
		Vector2 offset = Vector2.zero;
		foreach(CurveAxis ca in m_interpolation) {
			// Converts distance to curve time. Moving 512 units with lenght 1024 advances the
			// phase by 0.5.
			ca.distance += diff / ca.lenght;
			offset += SolveCurveAxis(ca);
		}
		
		UpdateCurvyMaterials(offset);
	}
	

	void OnLoadGame()
	{
		UpdateCurvyMaterials(Vector2.zero);
	}
}
