/*
 * Keeps a speech bubble over a world object: Show snaps its anchors to the target's viewport point
 * and starts the Show animation only if not already showing, Update then eases it after the target
 * each frame, and Hide plays the Hide animation once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueBubble : MonoBehaviour
{
	#region Main methods
	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	public void Show(BubbleListener targetListiner, string text)
	{
		_offset = targetListiner.offset;
		_dialogueText.text = text;
		_target = targetListiner.transform;
		// Viewport coordinates run from 0 to 1 like anchors, so the same point serves as both
		// anchorMin and anchorMax.
		Vector3 pos = Camera.main.WorldToViewportPoint(_target.position + _offset);
		Vector2 pos2 = new Vector2(pos.x, pos.y);
		_rectTransform.anchorMin = pos2;
		_rectTransform.anchorMax = pos2;

		if (_isShowing)
		{
			return;
		}

		_animator.SetTrigger("Show");

		_isShowing = true;
	}

	public void Hide()
	{
		if (!_isShowing)
		{
			return;
		}

		_animator.SetTrigger("Hide");

		_isShowing = false;
	}
	#endregion
	#region Private methods
	private void Update()
	{
		if (!_isShowing)
		{
			return;
		}
		Vector3 pos = Camera.main.WorldToViewportPoint(_target.position + _offset);
		Vector2 pos2 = new Vector2(pos.x, pos.y);
		// Moves a tenth of the remaining gap per frame, e.g. 0.2 toward 0.6 gives 0.24.
		_rectTransform.anchorMin = Vector2.Lerp(_rectTransform.anchorMin, pos2, 0.1f);
		_rectTransform.anchorMax = Vector2.Lerp(_rectTransform.anchorMax, pos2, 0.1f);
	}
	#endregion
	#region EditorInspectionFields
	[SerializeField] private Text _dialogueText;
	[SerializeField] private Animator _animator;
	#endregion
	#region Private fields
	private Transform _target;
	private RectTransform _rectTransform;
	private bool _isShowing;
	private Vector3 _offset;
	#endregion
}
