/*
 * Scrolls a renderer's texture sideways by giving it a private copy of its shared material and
 * advancing that copy's offset each OnUpdate; the copy is destroyed on Remove or OnDestroy.
 */
using UnityEngine;

public class TextureScroll : BaseMonoObject
{
	protected Material _mat = null;
	public Material Mat
	{
		get
		{
			return _mat;
		}
		
		set
		{
			_mat = value;
		}
	}
	public Renderer _targetRenderer = null;
	public float _offsetSpeed = 1.0f;

	void Start()
	{
		Init();
	}
	
	void OnDestroy()
	{
		Remove();
	}

	public override void Remove ()
	{
		if(_mat != null)
		{
			Destroy(_mat);
		}
		_mat = null;
	}

	public override void Init ()
	{
		if(_targetRenderer != null)
		{
			// Skips cloning when the renderer already uses the copy, so repeated Init calls don't
			// stack copies.
			if(_mat != _targetRenderer.sharedMaterial)
			{
				Remove();
				_mat = Instantiate(_targetRenderer.sharedMaterial);
				_targetRenderer.sharedMaterial = _mat;
			}
		}
	}

	public override void OnUpdate ()
	{
		if(_mat == null)
		{
			return;
		}
		Vector2 newOffset = _mat.mainTextureOffset;
		newOffset.x += Time.deltaTime * _offsetSpeed;
		// Wraps large offsets back, e.g. 0.95 + 0.1 = 1.05 becomes 0.05.
		if(1 <= newOffset.x)
		{
			newOffset.x -= 1;
		}
		_mat.mainTextureOffset = newOffset;
	}
}
