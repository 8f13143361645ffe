/*
 * Lets a picker image be dragged over a target image with the pointer, kept inside that image's
 * bounds. OnPointerDown brings the picker to the front and records where inside the picker it was
 * grabbed. Each OnDrag then clamps the pointer to the target's corners, converts it into the
 * target's local space and places the picker there minus that grab offset. The drag only works
 * after a pointer-down on this component, because that press sets pointerOffset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyColorPicker : MonoBehaviour, IPointerDownHandler, IDragHandler {
	private enum ESTATE {Hidden, Showed, Showing, Hidding};

	public Vector2 startPos = new Vector2 (20,20);
	public Material[] BikeColors;
	private float sizeCurr = 0;

	public Image image;
	public Image picker;

	private Rect rect;

	Vector2 mousePos;

	bool Showed = false;

	Vector2 pointerOffset;

	Color TempColor;
	Color SelectedColor;

	Texture2D tempP;

	ESTATE mState = ESTATE.Hidden;

	public void ChangeColor()
	{
		
	}
	void Awake()
	{
		rect = new Rect (startPos.x,startPos.y,image.sprite.textureRect.size.x,image.sprite.textureRect.size.y);
		tempP = image.sprite.texture;
	}
	public void OnPointerDown(PointerEventData data)
	{	
		Debug.Log (string.Format ("mp {0} | lp {1}",mousePos,picker.rectTransform.localPosition));

		Debug.Log (data);
		// Moving the picker to last sibling draws it above the other children of its parent.
		picker.rectTransform.SetAsLastSibling();

		// The offset is the pointer's position in the picker's own local space, so dragging keeps
		// the grabbed spot under the pointer instead of snapping the picker's pivot to it.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(picker.rectTransform, data.position, data.pressEventCamera, out pointerOffset);
	}
	public void OnDrag(PointerEventData data)
	{
		if (picker.rectTransform == null)
			return;
		Vector2 pos = ClampToWindow(data);
		Vector2 localPointerPosition;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(image.rectTransform, pos, data.pressEventCamera, out localPointerPosition))
		{
			picker.rectTransform.localPosition = localPointerPosition - pointerOffset;
		}
	}

	private Vector2 ClampToWindow(PointerEventData data)
	{
		Vector2 rawPointerPosition = data.position;

		Vector3[] canvasCorners = new Vector3[4];
		image.rectTransform.GetWorldCorners(canvasCorners);

		// GetWorldCorners fills corners in the order bottom-left, top-left, top-right,
		// bottom-right, so indices 0 and 2 give the minimum and maximum; for example, a pointer x
		// of 500 with corners from 100 to 400 becomes 400.
		float clampedX = Mathf.Clamp(rawPointerPosition.x, canvasCorners[0].x, canvasCorners[2].x);
		float clampedY = Mathf.Clamp(rawPointerPosition.y, canvasCorners[0].y, canvasCorners[2].y);

		return new Vector2(clampedX, clampedY);
	}

	void Update () {
	}
}
