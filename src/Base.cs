using UnityEngine;
/// <summary>
/// The base of most of the game's scripts: it keeps the object's own transform, renderer and
/// collider at hand, and holds the small helpers the scripts share.
/// </summary>
public class Base : MonoBehaviour {
protected Transform _transform;
protected Renderer _renderer;
protected Collider _collider;
	/// <summary>
	/// Awake runs before any Start, so the cached parts are ready when another script's Start
	/// asks for them.
	/// </summary>
	protected void Awake()
	{
		_transform = transform;
		_renderer = renderer;
		_collider = collider;
	}
	
	/// <summary>
	/// Steps each channel of current toward target by speed per second, landing exactly on it, so
	/// callers can wait for the two to be equal.
	/// </summary>
	public Color ChangeColor(Color current, Color target, float speed)
	{
		float step = speed * Time.deltaTime;
		return new Color(Step(current.r, target.r, step), Step(current.g, target.g, step), Step(current.b, target.b, step), Step(current.a, target.a, step));
	}
	
	float Step(float current, float target, float step)
	{
		if (Mathf.Abs(target - current) <= step)
			return target;
		return current < target ? current + step : current - step;
	}
	
	public float RandomFloat(float min, float max)
	{
		return Random.Range(min, max);
	}
	
	/// <summary>
	/// max is left out, so RandomInt(0, 2) gives 0 or 1.
	/// </summary>
	public int RandomInt(int min, int max)
	{
		return Random.Range(min, max);
	}
	
	/// <summary>
	/// Makes a copy of the Resources prefab called name at the given place.
	/// </summary>
	public GameObject ActorFactory(string name, Vector3 position, Quaternion rotation)
	{
		return (GameObject)Instantiate(Resources.Load(name), position, rotation);
	}
}
