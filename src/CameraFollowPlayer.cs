/*
 * Moves the camera toward a target each frame after the other updates have run. It eases in with
 * Lerp while far away and snaps once it is within _snapTreshold. Outside the two Present modes the
 * target is clamped, so the view stays inside the local bounds of both level tilemaps, widened by
 * boundsWidth. In those modes it follows the player freely.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[RequireComponent(typeof(Camera))]
public class CameraFollowPlayer : MonoBehaviour
{
	[SerializeField] private Transform player;
	[SerializeField] private float _speed = 10f;
	[SerializeField] private float _snapTreshold = 0.5f;
	[SerializeField] private float boundsWidth;
	private Camera camera;
	private Tilemap tilemap;
	private Tilemap objectsTilemap;

	void Start()
	{
		camera = GetComponent<Camera>();
		tilemap = GameObject.FindGameObjectWithTag("LevelTilemap").GetComponent<Tilemap>();
		objectsTilemap = GameObject.FindGameObjectWithTag("LevelObjects").GetComponent<Tilemap>();
		tilemap.CompressBounds();
	}

	void LateUpdate()
	{
		// Only the rounded z survives here; x and y are replaced from the player's position below.
		var targetPos = new Vector3(Mathf.RoundToInt(transform.position.x),Mathf.RoundToInt(transform.position.y), Mathf.RoundToInt(transform.position.z));

		var mapMaxX = Mathf.Max(tilemap.localBounds.max.x, objectsTilemap.localBounds.max.x);
		var mapMinY = Mathf.Min(tilemap.localBounds.min.y, objectsTilemap.localBounds.min.y);
		// The clamp ranges are [0, maxX] and [minY, 0], so the camera centre is bounded by the
		// origin. orthographicSize * aspect is the half-width and orthographicSize the
		// half-height. With a right edge of 100, size 20, aspect 1.5 and boundsWidth 0, maxX is
		// 100 - 30 = 70. The Max and Min with 0 keep each range valid when the map is smaller than
		// the view.
		var maxX = Mathf.Max(mapMaxX - (camera.orthographicSize * camera.aspect) + boundsWidth, 0);
		var minY = Mathf.Min(mapMinY + camera.orthographicSize - boundsWidth, 0);
		
		targetPos.x = (LevelManager.IsInPresent1 || LevelManager.IsInPresent2)  ? player.position.x : Mathf.Clamp(player.position.x, 0, maxX);
		targetPos.y = LevelManager.IsInPresent1  || LevelManager.IsInPresent2 ? player.position.y : Mathf.Clamp(player.position.y, minY, 0);

		// Lerp by deltaTime * _speed closes only part of the gap per frame (about 1/6 at 60 fps
		// with speed 10) and never quite arrives, so the final assignment ends the approach.
		if (Vector3.Distance(transform.position, targetPos) > _snapTreshold)
		{
			transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * _speed);
			return;
		}

		transform.position = targetPos;
	}
}
