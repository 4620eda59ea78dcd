/*
 * Runs once at Awake: it puts tex_Kor or tex_Eng on the material property named by propertyName,
 * choosing by RsLanguage.CurrentLanguage. It uses the ParticleSystem's renderer if there is one
 * and the object's own renderer otherwise. In play mode it then drops the reference to the texture
 * it did not choose.
 */
using UnityEngine;
using ZenteDex.GameData;

[ExecuteInEditMode()]
public class RsLanguageTextureControl : MonoBehaviour 
{
	public Texture2D tex_Kor = null;
	public Texture2D tex_Eng = null;
	public string propertyName = "_MainTex";
	
	// Use this for initialization
	void Awake () 
	{
		Renderer myRenderer = null;
		ParticleSystem particleSystem = this.gameObject.GetComponent<ParticleSystem>();
		if (particleSystem != null)
		{
			myRenderer = particleSystem.GetComponent<Renderer>();
		}
		else
		{
			myRenderer = this.gameObject.GetComponent<Renderer>();
		}		

		if (myRenderer != null)
		{
			Material material = null;
			// Renderer.material gives this renderer its own material instance, so the texture
			// change does not reach other objects sharing the material.
			material = myRenderer.material;
			if (material != null)
			{
				Texture2D selectedTex = GetTexture2D(RsLanguage.CurrentLanguage);
				
				if (selectedTex != null)
				{
					material.SetTexture(propertyName, selectedTex);
					// 추과로 메모리 낭비 제거를 위하여 사용하지 않는 Texture는 null을 줌...
					RemoveUnUsedTexture(selectedTex);
				}	
			}
		}
	}
	
	/// <summary>
	/// Switches on RsLanguage.CurrentLanguage. Any language other than Korean, Japanese included,
	/// gets tex_Eng.
	/// </summary>
	public Texture2D GetTexture2D(RsLanguage.eDefine define)
	{
		switch ( RsLanguage.CurrentLanguage )
		{
		case RsLanguage.eDefine._Kor:
			return tex_Kor;
		case RsLanguage.eDefine._Eng:
			return tex_Eng;
		}
		return tex_Eng;
	}
	
	void RemoveUnUsedTexture(Texture2D selectedTex)
	{
		// 추과로 메모리 낭비 제거를 위하여 사용하지 않는 Texture는 null을 줌...
		if( Application.isPlaying )
		{
			// Clearing happens only in play mode, because with ExecuteInEditMode a null here in
			// the editor would wipe the inspector-assigned texture fields.
			if (tex_Kor != selectedTex)
			{
				tex_Kor = null;
			}

			if (tex_Eng != selectedTex)
			{
				tex_Eng = null;
			}
		}
	}
	
}
