// Stand-in for Unity's cameras, renderers, materials, shader globals and animator, and for the
// editor's asset database: values are kept, nothing is drawn. Leaves out meshes, lights, shaders'
// code, perspective cameras, animation clips and blending, and asset files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>The first camera on an object tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Host.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>Orthographic: pixels from the bottom left, and depth along the view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + l.x * scale, Screen.height / 2f + l.y * scale, l.z);
		}
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : new Vector2(0, 0); }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material own;

		/// <summary>This renderer's own copy of sharedMaterial, made on first use.</summary>
		public Material material
		{
			get
			{
				if (own == null)
					own = sharedMaterial = new Material(sharedMaterial);
				return own;
			}
		}
	}

	public static class Shader
	{
		internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static void SetGlobalVector(string name, Vector3 value) { globals[name] = value; }
		public static void SetGlobalInt(string name, int value) { globals[name] = value; }
		public static Vector3 GetGlobalVector(string name) { object v; return globals.TryGetValue(name, out v) ? (Vector3)v : Vector3.zero; }
		public static int GetGlobalInt(string name) { object v; return globals.TryGetValue(name, out v) ? (int)v : 0; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		string state = "";
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}
}

namespace UnityEditor
{
	public static class AssetDatabase
	{
		/// <summary>The project ships no assets: a blank placeholder of the type, named after the file.</summary>
		public static UnityEngine.Object LoadAssetAtPath(string assetPath, Type type)
		{
			var asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileNameWithoutExtension(assetPath);
			return asset;
		}
	}
}
