/*
 * Throws a character's parts outward when it breaks apart. CharBlow gives each DataCharPart a
 * random direction and random motion values in Init, which runs from Start. Blow turns off the
 * Animator so it stops overriding the parts' transforms, and it starts the per-frame loop. Update
 * then moves, spins and fades every part each frame, and marks the whole blow finished once all
 * parts have faded out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


[System.Serializable]
public class DataCharPart
{
	/// <summary>
	/// 0 means not started, 1 means moving and fading, and 2 means fully faded. EnterFrame does
	/// nothing unless the part is in state 1.
	/// </summary>
	public int state;

    public GameObject target;

    /// <summary>
    /// These are cached by Init, so Init must run before the first EnterFrame.
    /// </summary>
    Transform target_TR;
    SpriteRenderer  target_SR;

    Vector2 direction;
    float speed;
    float moveDamping;
    float rotationSpeed;
    float rotationDamping;
    float fadeTime;

    /// <summary>
    /// These working copies count down each frame, while the fields set in Init keep the starting
    /// values. The fade alpha is computed against the starting fadeTime.
    /// </summary>
    [SerializeField]
    float _speedValue;
    float _rotationSpeedValue;
    float _fadeTimeValue;
    // Use this for initialization
    public void Init(Vector2 direction, float speed, float moveDamping, float rotationSpeed, float rotationDamping, float fadeTime)
    {
        state = 1;
        this.direction = direction;
        this.speed = speed;
        this.moveDamping = moveDamping;
        this.rotationSpeed = rotationSpeed;
        this.rotationDamping = rotationDamping;
        this.fadeTime = fadeTime;

        _speedValue = this.speed;
        _rotationSpeedValue = this.rotationSpeed;
        _fadeTimeValue = this.fadeTime;

        target_TR = target.transform;
        target_SR = target.GetComponent<SpriteRenderer>();
	}

    public void EnterFrame()
    {
        if (state == 1)
        {
            // Moves in a straight line along direction. The speed term shrinks by moveDamping
            // every frame and is never held at zero.
            target_TR.position = new Vector3(target_TR.position.x + direction.x * _speedValue * Time.deltaTime,
                target_TR.position.y + direction.y * _speedValue * Time.deltaTime,
                0);
            _speedValue -= moveDamping * Time.deltaTime;

            target_TR.eulerAngles = new Vector3(0, 0, target_TR.eulerAngles.z + _rotationSpeedValue * Time.deltaTime);
            _rotationSpeedValue -= rotationDamping * Time.deltaTime;


            // Alpha is the fraction of fade time left. With fadeTime 2, after 0.5 s it is 1.5 / 2
            // = 0.75.
            target_SR.color = new Color(1,1,1, _fadeTimeValue / fadeTime);
            _fadeTimeValue -= Time.deltaTime;

            if (_fadeTimeValue <= 0)
            {
                state = 2;
            }
        }
    }
}

public class CharBlow : MonoBehaviour
{
    public int state;
	public List<DataCharPart> arrayParts;

	public float speedMin, speedMax;
	public float moveDampingMin, moveDampingMax;
	public float rotationSpeedMin, rotationSpeedMax;
	public float rotationDampingMin, rotationDampingMax;
	public float fadeTimeMin, fadeTimeMax;


	// Use this for initialization
	void Start()
	{
		Init();
	}

	public void Init()
	{
        state = 0;

        float angle;
		Vector2 dir;

		float speed;
		float moveDamping;
		float rotationSpeed;
		float rotationDamping;
		float fadeTime;

		for (int i = 0; i < arrayParts.Count; i++)
		{
			// The part's name is passed in, but GetAngleByPart ignores it, so each part gets a
			// random direction.
			angle = GetAngleByPart(arrayParts[i].target.name);
			dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

			speed = Random.Range(speedMin, speedMax);
			moveDamping = Random.Range(moveDampingMin, moveDampingMax);
			rotationSpeed = Random.Range(rotationSpeedMin, rotationSpeedMax);
			rotationDamping = Random.Range(rotationDampingMin, rotationDampingMax);
			fadeTime = Random.Range(fadeTimeMin, fadeTimeMax);

			arrayParts[i].Init(dir, speed, moveDamping, rotationSpeed, rotationDamping, fadeTime);
		}
	}

    public float GetAngleByPart(string name)
    {
        // The int overload of Random.Range excludes the upper bound, so the result is a whole
        // degree from 1 to 357, converted to radians.
        return (Random.Range(1, 358) * Mathf.Deg2Rad);
    }
  

	public void Blow()
    {
        state = 1;
		// This fails if the GameObject has no Animator, because GetComponent then returns null.
		this.gameObject.GetComponent<Animator>().enabled = false;
	}

    void Update()
    {
        if (state == 1)
        {
            int countPartsFadeOut = 0;
            for (int i = 0; i < arrayParts.Count; i++)
            {
                arrayParts[i].EnterFrame();
                if (arrayParts[i].state == 2)
                {
                    countPartsFadeOut++;
                }
            }
            // With an empty parts list, both counts are 0, so state becomes 2 on the first Update
            // after Blow.
            if (countPartsFadeOut == arrayParts.Count)
            {
                state = 2;
            }
        }
    }
}
