/*
 * Fades a parent-filling Image in from nearly transparent to a target colour, and fades it out and
 * destroys it on request. Create builds one shared instance and SetData starts the fade-in. Update
 * moves a 0..1 progress value by deltaTime times speed in the current direction. The static
 * Destroy starts the fade-out only after the fade-in has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackCover : MonoBehaviour
{
	/// <summary>
	/// Only one cover exists at a time. Create returns this one while it is set, and Update clears
	/// it when the fade-out ends.
	/// </summary>
	public static BackCover instance = null;

	public Image image;

	public bool inAction;

    private Color _colorStart;
    private Color _colorFinish;
	private float _fadeSpeed;
	private int _direction;
	private float _lineValue = -1;

    public static BackCover Create(Color color, Transform parent, float speed = 1)
    {
        if(instance == null)
        {
            GameObject gameObject = new GameObject();
            gameObject.name = "BackCover";
            gameObject.AddComponent<Image>();
            gameObject.AddComponent<BackCover>();

            instance = gameObject.GetComponent<BackCover>();
            instance.SetData(color, speed);

            instance.transform.SetParent(parent, false);
            // SetData already made it the last sibling while it had no parent. This moves it first
            // under the new parent, so it draws behind the other children.
            instance.transform.SetSiblingIndex(0);

            RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
            if(rectTransform)
            {
                rectTransform.anchorMin = new Vector2(0, 0);
                rectTransform.anchorMax = new Vector2(1, 1);
                rectTransform.pivot = new Vector2(0.5f, 0.5f);
            }
        }
        return instance;
    }

    public void SetData(Color color, float speed)
    {
		_colorFinish = color;
		_fadeSpeed = speed;
		inAction = true;

		_direction = 1;

		// Starting one frame's step above zero puts the value inside Update's open 0..1 window. At
		// speed 1 and 60 frames a second it starts near 0.017 and reaches 1 after about a second.
		_lineValue = Time.deltaTime * _fadeSpeed * _direction;
        _colorStart = new Color(color.r, color.g, color.b, _lineValue);

		image = gameObject.GetComponent<Image>();
		image.color = _colorStart;

		transform.SetAsLastSibling();
    }
    
    public static void Destroy()
    {
        if(instance != null)
        {
            if(instance.inAction == false)
            {
                instance.StartDestruction();
            }
        }
    }

    public void StartDestruction()
    {
        _direction = -1;
        
		// One step down from exactly 1 brings the value back inside Update's window, where it had
		// stopped advancing.
		_lineValue += Time.deltaTime * _fadeSpeed * _direction;
		inAction = true;
    }

    // Update
    void Update()
    {
        if(_lineValue > 0 && _lineValue < 1)
        {
            _lineValue += Time.deltaTime * _fadeSpeed * _direction;
            if(_lineValue > 1)
            {
                _lineValue = 1;
                inAction = false;
            }
            if(_lineValue <= 0)
            {
                _lineValue = 0;
                inAction = false;

                Destroy(gameObject);
                instance = null;
                return;
            }

            image.color = Color.Lerp(_colorStart, _colorFinish, _lineValue);
        }
    }
}
