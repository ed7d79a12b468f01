/*
 * Tracks the planes reported by ARInterface and turns a chosen plane into the anchor for an
 * ARController. For each plane id it keeps one prefab instance in m_Planes, parented under the
 * main camera's parent, with all of its colliders on layer 8 so that raycasts can hit only planes.
 * In Update, TAP mode casts a ray from a released mouse or touch position, while AIM mode casts
 * one from a cursor fixed at screen centre. A hit aligns the first enabled ARController with that
 * plane, records the plane's smaller side and raises ARPlaneSelected. FitOnPlane, SetScale and
 * SetRotate then work from that recorded side and that controller, and DisablePlanes destroys
 * every plane object and turns this component off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityARInterface;

public class ARPlaneChooser : ARBase {

	/// <summary>
	/// When true, only the first plane gets a game object, because CreateOrUpdateGameObject returns
	/// early once m_Planes holds any entry.
	/// </summary>
	[SerializeField] private bool singlePlane = false;

	[SerializeField] GameObject m_PlanePrefab;

	/// <summary>
	/// Layer given to every plane collider; the raycasts use the mask 1 &lt;&lt; 8 = 256, so they
	/// see nothing but plane colliders.
	/// </summary>
	int m_PlaneLayer = 8;

	public PlaneChooserMode planeChooserMode = PlaneChooserMode.TAP;

	/// <summary>
	/// Reset to false on every OnEnable; while it is true, each Update ends by calling
	/// DisablePlanes.
	/// </summary>
	bool doneChoosingPlane = false;

	/// <summary>
	/// Keyed by the AR plane id, so add, update and remove events all find the same object.
	/// </summary>
	Dictionary<string, GameObject>
		m_Planes = new Dictionary<string, GameObject> ();

	ARController arController;

	/// <summary>
	/// Set when a plane is chosen, from the smaller of its x and z scale; FitOnPlane divides by it,
	/// so a plane must be chosen first.
	/// </summary>
	float minPlaneDimension;

	public static System.Action ARPlaneAdded;
	public static event System.Action<Vector3> ARPlaneSelected;

	Vector2 cursorPosition;
	/// <summary>
	/// Holds the unbumped extents of the last plane created or updated, with y fixed at 1.
	/// </summary>
	Vector3 plainOriginalScale;

	public static ARPlaneChooser Instance;

	void Awake ()
	{
		// Static handle; the last instance to run Awake is the one it points to.
		Instance = this;
	}

	void OnEnable ()
	{
		// Subscribed here and removed in OnDisable, so a disabled chooser ignores plane events.
		ARInterface.planeAdded += OnPlaneAdded;
		ARInterface.planeUpdated += OnPlaneUpdated;
		ARInterface.planeRemoved += OnPlaneRemoved;
		doneChoosingPlane = false;

		// initialize the cursor position to centre of screen in AIM mode
		cursorPosition = new Vector2 (Screen.width / 2f, Screen.height / 2f);
	}

	void OnDisable ()
	{
		ARInterface.planeAdded -= OnPlaneAdded;
		ARInterface.planeUpdated -= OnPlaneUpdated;
		ARInterface.planeRemoved -= OnPlaneRemoved;
	}

	protected virtual void CreateOrUpdateGameObject (BoundedPlane plane)
	{
		// If single plane mode is on, no need to create any further PLANE after the first time
		if (singlePlane && m_Planes.Count > 0) {
			return;
		}

		GameObject planeObject;
		if (!m_Planes.TryGetValue (plane.id, out planeObject)) {
			// Make planes a child of the camera's parent object so that when we
			// set the origin it will move the planes too.
			Transform offset = Camera.main.transform.parent;

			planeObject = Instantiate (m_PlanePrefab, offset);

			// Without this layer change the prefab's colliders would fall outside the raycast
			// mask, and taps could never select the plane.
			foreach (var collider in planeObject.GetComponentsInChildren<Collider>()) {
				collider.gameObject.layer = m_PlaneLayer;
			}

			m_Planes.Add (plane.id, planeObject);
		}
		planeObject.transform.localPosition = plane.center;
		planeObject.transform.localRotation = plane.rotation;
		// Extents map to x and z, with y fixed at 1, so extents (0.5, 0.8) give scale (0.5, 1,
		// 0.8); singlePlaneScaleBump starts at 1, so at that value both branches set the same
		// scale.
		plainOriginalScale = new Vector3 (plane.extents.x, 1f, plane.extents.y);

		if (singlePlane) {
			planeObject.transform.localScale =
				new Vector3 (plane.extents.x * singlePlaneScaleBump, 1f, plane.extents.y * singlePlaneScaleBump);
		} else {
			planeObject.transform.localScale = plainOriginalScale;	
		}
	}

	protected virtual void UpdateGameObject (BoundedPlane plane)
	{
		GameObject planeObject;
		// Ids with no object, such as planes skipped in single plane mode, are ignored.
		if (!m_Planes.TryGetValue (plane.id, out planeObject)) {
			return;
		}

		planeObject.transform.localPosition = plane.center;
		planeObject.transform.localRotation = plane.rotation;
		plainOriginalScale = new Vector3 (plane.extents.x, 1f, plane.extents.y);
		if (singlePlane) {
			planeObject.transform.localScale =
				new Vector3 (plane.extents.x * singlePlaneScaleBump, 1f, plane.extents.y * singlePlaneScaleBump);
		} else {
			planeObject.transform.localScale = plainOriginalScale;	
		}
	}

	protected virtual void OnPlaneAdded (BoundedPlane plane)
	{
		// Unity's object-to-bool check, so an unset prefab skips creation, yet ARPlaneAdded still
		// fires.
		if (m_PlanePrefab) {
			CreateOrUpdateGameObject (plane);
		}

		if (ARPlaneAdded != null) {
			ARPlaneAdded ();
		}
	}

	protected virtual void OnPlaneUpdated (BoundedPlane plane)
	{
		if (m_PlanePrefab) {
			UpdateGameObject (plane);
		}
	}

	protected virtual void OnPlaneRemoved (BoundedPlane plane)
	{
		GameObject planeObject;

		// Removing the entry as well makes later updates for this id do nothing.
		if (m_Planes.TryGetValue (plane.id, out planeObject)) {
			Destroy (planeObject);
			m_Planes.Remove (plane.id);
		}
	}

	float singlePlaneScaleBump = 1f;

	void Update ()
	{
		if (planeChooserMode == PlaneChooserMode.TAP) {
			if (Input.GetMouseButtonUp (0)) {			
				Camera arCamera = GetCamera ();
				Ray ray = arCamera.ScreenPointToRay (Input.mousePosition);

				int mask = 1 << m_PlaneLayer;
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, float.MaxValue, mask)) {

					// The controller found here is cached; FitOnPlane, SetScale, SetRotate and
					// ApplyCachedScaleRotate all act on it.
					arController = GetFirstEnabledControllerInChildren ();	

					// The collider sits on a child, so its parent holds the scale set from the
					// extents; a scale of (0.5, 1, 0.8) gives a minPlaneDimension of 0.5.
					Transform planeTransform = hit.collider.transform.parent;
					Vector3 scale = planeTransform.localScale;
					Vector2 dimension = new Vector2 (scale.x, scale.z);

					minPlaneDimension = Mathf.Min (dimension.x, dimension.y);
					arController.rotation = planeTransform.localRotation;
					arController.AlignWithPointOfInterest (planeTransform.position);

					if (ARPlaneSelected != null) {
						// Subscribers receive Vector3.zero, not the hit point; GetPositionOnPlane
						// provides the point hit by the centre cursor ray.
						ARPlaneSelected (Vector3.zero);
					}
				}
			}

			if (doneChoosingPlane) {
				DisablePlanes ();
			}	
		} else if (planeChooserMode == PlaneChooserMode.AIM) {
			// After the first AIM hit, Update stops raycasting, since nothing in this class clears
			// isAimToPosition.
			if (isAimToPosition)
				return;

			Camera arCamera = GetCamera ();
			Ray ray = arCamera.ScreenPointToRay (cursorPosition);

			int mask = 1 << m_PlaneLayer;
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, float.MaxValue, mask)) {
				isAimToPosition = true;
				arController = GetFirstEnabledControllerInChildren ();	
				Transform planeTransform = hit.collider.transform.parent;
				Vector3 scale = planeTransform.localScale;
				Vector2 dimension = new Vector2 (scale.x, scale.z);

				minPlaneDimension = Mathf.Min (dimension.x, dimension.y);
				arController.rotation = planeTransform.localRotation;
				arController.AlignWithPointOfInterest (planeTransform.position);

				if (ARPlaneSelected != null) {
					ARPlaneSelected (Vector3.zero);
				}
			}

			if (doneChoosingPlane) {
				DisablePlanes ();
			}	
		}
	}

	/// <summary>
	/// Uses the centre cursor set in OnEnable, not the last tap; when no plane is hit it returns
	/// Vector3.zero.
	/// </summary>
	public Vector3 GetPositionOnPlane ()
	{
		Camera arCamera = GetCamera ();
		Ray ray = arCamera.ScreenPointToRay (cursorPosition);


		int mask = 1 << m_PlaneLayer;
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, float.MaxValue, mask)) {
			return hit.point;
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Disabling the component also runs OnDisable, which unsubscribes from plane events, so no new
	/// plane objects appear.
	/// </summary>
	public void DisablePlanes ()
	{
		foreach (var plane in m_Planes.Values) {
			Destroy (plane);
		}
		m_Planes.Clear ();

		this.GetComponent<ARPlaneChooser> ().enabled = false;
	}

	/// <summary>
	/// Builds a world-space union of every renderer under go, starting from min +infinity and max
	/// -infinity so that the first renderer sets both; with no renderers those infinite values are
	/// returned.
	/// </summary>
	Bounds GetRenderBounds (GameObject go)
	{
		Bounds bounds = new Bounds ();
		bounds.SetMinMax (Vector3.one * Mathf.Infinity, -Vector3.one * Mathf.Infinity);

		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer> ()) {
			Bounds renderBounds = renderer.bounds;

			Vector3 boundsMin = bounds.min;
			boundsMin.x = Mathf.Min (boundsMin.x, renderBounds.min.x);
			boundsMin.y = Mathf.Min (boundsMin.y, renderBounds.min.y);
			boundsMin.z = Mathf.Min (boundsMin.z, renderBounds.min.z);

			Vector3 boundsMax = bounds.max;
			boundsMax.x = Mathf.Max (boundsMax.x, renderBounds.max.x);
			boundsMax.y = Mathf.Max (boundsMax.y, renderBounds.max.y);
			boundsMax.z = Mathf.Max (boundsMax.z, renderBounds.max.z);

			bounds.SetMinMax (boundsMin, boundsMax);
		}

		return bounds;
	}

	float startScaleValue;
	float startRotateValue;

	float currentScaleValue;
	float currentRotateValue;
	bool isAimToPosition;

	/// <summary>
	/// Scale is the maze's longer horizontal side divided by the plane's shorter side; a maze 6
	/// wide on a plane 0.5 across gives 12. It also records the controller's current yaw as the
	/// base for SetRotate.
	/// </summary>
	public void FitOnPlane (GameObject mazeObject)
	{
		Bounds mazeBounds = GetRenderBounds (mazeObject);
		float mazeLength = Mathf.Max (mazeBounds.size.x, mazeBounds.size.z);

		startScaleValue = mazeLength / minPlaneDimension;
		startRotateValue = arController.rotation.eulerAngles.y;

		arController.scale = startScaleValue;
	}

	/// <summary>
	/// Shrinks from the fitted scale: 0 keeps it and 1 gives 0, so a start of 12 with 0.25 gives 9;
	/// the result is cached for ApplyCachedScaleRotate.
	/// </summary>
	public void SetScale (float scale)
	{
		if (arController != null) {
			arController.scale = startScaleValue - startScaleValue * scale;
			currentScaleValue = arController.scale;
		}
	}

	/// <summary>
	/// Yaw in degrees about world up equals the start yaw minus rotate, so a start of 30 with
	/// rotate 45 gives -15.
	/// </summary>
	public void SetRotate (float rotate)
	{
		if (arController != null) {
			arController.rotation = Quaternion.AngleAxis (startRotateValue - rotate, Vector3.up);
			currentRotateValue = startRotateValue - rotate;
		}
	}

	/// <summary>
	/// Both cached values stay 0 until SetScale or SetRotate runs.
	/// </summary>
	public void ApplyCachedScaleRotate ()
	{
		arController.scale = currentScaleValue;
		arController.rotation = Quaternion.AngleAxis (currentRotateValue, Vector3.up);
	}

	public void StopAR ()
	{
		// Looks the controller up again instead of using the cached one.
		arController = GetFirstEnabledControllerInChildren ();	
		arController.Stop ();
	}
}
