/*
 * Every frame, even in edit mode, sends shaderInEditor to all shaders as the global integer
 * _ApplyShader, 1 or 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderManager : MonoBehaviour {
	public bool shaderInEditor = true;

	void Start () {
		shaderInEditor = true;
	}
	
	// Update is called once per frame
	void Update () {
		ToggleShaders();
	}

	void ToggleShaders(){
		Shader.SetGlobalInt("_ApplyShader", shaderInEditor ? 1 : 0);
	}
}
