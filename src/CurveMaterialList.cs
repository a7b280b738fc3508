/*
 * Keeps a reference count for each material that CurveMaterial holders register. A material stays
 * listed while any holder still has it, and GetMaterials returns the live list.
 */
using UnityEngine;

[System.Serializable]
public class MaterialElement {
	public Material material;
	public int counter;
	
	public MaterialElement(Material material){
		this.material = material;
		this.counter = 1;
	}
}

public class CurveMaterialList : MonoBehaviour {
	[SerializeField]
	private System.Collections.Generic.List<MaterialElement> _materials;
	/// <summary>
	/// Awake replaces any serialized list, before any holder's Start can add to it.
	/// </summary>
	void Awake () {
		_materials = new System.Collections.Generic.List<MaterialElement> ();
	}
	public void AddMaterial(Material material){
		int index = IndexOf (material);

		if (index >= 0) {
			_materials[index].counter ++;
		}
		else {
			MaterialElement m = new MaterialElement(material);
			_materials.Add(m);
		}
	}

	public void RemoveMaterial(Material material) {
		int index = IndexOf (material);

		if (index >= 0) {
			// At a count of 1 the entry is dropped, so two adds followed by two removes leave
			// nothing. Materials that are not in the list are ignored.
			if (_materials[index].counter == 1) {
				_materials.Remove(_materials[index]);
			}
			else {
				_materials[index].counter --;
			}
		}
	}

	/// <summary>
	/// Compares by reference and returns -1 when the material is absent.
	/// </summary>
	private int IndexOf(Material material) {
		for (int i = _materials.Count - 1; i >= 0; i--) {
			if (_materials[i].material == material) {
				return i;
			}
		}

		return -1;
	}

	public System.Collections.Generic.List<MaterialElement> GetMaterials() {
		return _materials;
	}
}
