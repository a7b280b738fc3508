/*
 * Registers its materials with the scene's CurveMaterialList when it starts and unregisters them
 * when destroyed; the list is found once and shared by all instances. The init flag keeps one
 * instance from registering twice, and SetMaterials unregisters the old array before it registers
 * the new one.
 */
using UnityEngine;

public class CurveMaterial : MonoBehaviour {
	[SerializeField]
	private Material[] materialsToCurve;
	  
	void Start (){
        Init();
    }

    void OnDestroy() {
        if (mController == null) {
            return;
        }
		for (int i = materialsToCurve.Length - 1; i >= 0; i--) {
			mController.RemoveMaterial( materialsToCurve[i] );
            // Zeroes the shared material's _curveAxis so the asset no longer carries the curve
            // after this holder is gone.
            materialsToCurve[i].SetVector("_curveAxis", Vector4.zero); 
		}
	}


    public void SetMaterials( Material[] list ) {
        Debug.Log("SetMaterials : terminar...");
        // Once registered, the old list is released before the new one takes its place.
        if (init && mController != null) {
            for (int i = materialsToCurve.Length - 1; i >= 0; i--) {
                mController.RemoveMaterial( materialsToCurve[i] );
            }
        }
        materialsToCurve = list;
        init = false;
        Init();
    }


    private static CurveMaterialList mController;
    private bool init;
	private void Init() {
        if (!init) {
            init = true;
            if (mController == null) {
                mController = FindObjectOfType<CurveMaterialList>();
            }
            if (mController != null) {
                for (int i = materialsToCurve.Length - 1; i >= 0; i--) {
                    mController.AddMaterial( materialsToCurve[i] );
                }
            }
        }
	}
}
