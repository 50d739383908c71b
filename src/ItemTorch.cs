/*
 * Pulses the glow sprite's alpha between min and max, given on a 0–255 scale, as min + (max −
 * min)·|sin(t)| while isOn. For example, min 100, max 200 and |sin| 0.5 give 150/255.
 */
using UnityEngine;

public class ItemTorch : MonoBehaviour {
	public bool				isOn;
	public float			speed;
	public float			min;
	public float			max;
	public SpriteRenderer	spriteGlow;

	float	_value;
	float	_diff;
	float	_timeValue;

	void Start(){
		_diff = max - min;
		spriteGlow.color = new Color(1f,1f,1f,max/255.0f);
		_timeValue = 0f;
	}

	void Update(){
		if (isOn) {
			_timeValue		+= Time.deltaTime*speed;

			float value	= Mathf.Abs (Mathf.Sin (_timeValue));

			_value			= min + _diff*value;

			spriteGlow.color = new Color(1f,1f,1f,_value/255.0f);
		}
	}
}
