using UnityEngine;

/// <summary>
/// Base of the UI kit's components. OnInit runs once, when the component starts; OnResize is the
/// layout hook that MScene calls on every component.
/// </summary>
public class MUIComponent : MSprite {

	void Start () {
		OnInit();
	}

	protected virtual void OnInit () {
	}

	public virtual void OnResize () {
	}
}
