/*
 * Plays a looping flipbook: on a timer it steps through a list of frame numbers and moves a
 * material's texture offset to the matching cell of a sprite grid.
 */
using UnityEngine;

public class UvAnimator : MonoBehaviour
{
	public Vector2Int spriteSize = new Vector2Int( 4, 4 );

	public int[] frameSequence =
		new int[] { 0,0, 1,1, 2,2, 0, 0, 0, 0, 0, 0 };


	public float speed = 0.05f;

	int curIndex;
	public int curFrame;

	public Renderer myRenderer;
	// Start is called before the first frame update
	void Start()
	{
		InvokeRepeating( "UpdateFrame", 0, speed );
	}

	void UpdateFrame ()
	{
		curFrame = frameSequence[ curIndex ];
		myRenderer.material.SetTextureOffset( "_BaseMap", GetUvPos( curFrame ) );

		curIndex += 1;
		if ( curIndex >= frameSequence.Length )
			curIndex = 0;


	}

	Vector2 GetUvPos ( int frameID )
	{
		int row = frameID % spriteSize.x;
		// Frame 6 on a 4×4 grid gives row 2, col 1, so the offset is (0.5, 0.25).
		int col = (frameID - row) / spriteSize.x;

		float offset_x = 1.0f / spriteSize.x * row;
		float offset_y = 1.0f / spriteSize.y * col;

		return new Vector2( offset_x, offset_y );
	}
}
