/*
 * Paints a brush stamp into a sprite's texture wherever the mouse presses or drags. Mouse
 * positions are converted from screen space into texture pixel coordinates. A segment is drawn
 * only after the pointer moves more than delta pixels from the last drawn point. In continuous
 * mode the gap is filled by stamping at each pixel step along the line; otherwise only the end
 * point is stamped. Each stamp clips the brush to the texture and blends it with the existing
 * pixels by their alpha, and the texture is uploaded once per segment.
 */
using UnityEngine;

public class TexturPopupTexture : MonoBehaviour
{
	public SpriteRenderer sr, brushTexture, maskTexture;
	Vector3 prevPosition = new Vector3 ();
	Vector3 curPosition = new Vector3 ();
	Vector3 transition = new Vector3 ();
	float w, h;
	float scaleX, scaleY;
	/// <summary>
	/// Minimum movement before a segment is drawn, in texture pixels, since MouseToGameObject
	/// returns pixel coordinates.
	/// </summary>
	public float delta = 20f;
	/// <summary>
	/// Gates drawing from mouse drag and release; Push draws regardless of it.
	/// </summary>
	public bool exist = false;
	
	Texture2D tex;
	Texture2D bTex;
	Texture2D mTex;
	/// <summary>
	/// Indexed [x][y], matching GetPixel(i, j) in Start and the column-then-row lookup in
	/// drawBrush.
	/// </summary>
	Color[][] brush;
	Color[][] mask;
	public bool continuous;
	
	Color[] c;
	Color[] curr;
	Color[] cmask;

	// Use this for initialization
	void Start () {
		tex = sr.sprite.texture;
		if(brushTexture!=null){
			bTex = brushTexture.sprite.texture;
			brush = new Color[bTex.width][];
			for(int i = 0;i < bTex.width;i++){
				brush[i] = new Color[bTex.height];
				for(int j = 0;j < bTex.height;j++){
					brush[i][j] = bTex.GetPixel(i,j);
				}
			}
		} else {
			// Without a brush texture, a 3x3 plus shape with transparent corners is used.
			brush = new Color[][] {
			    new Color[] {new Color (0,0,0,0), new Color (1,1,1,1), new Color (0,0,0,0)},
			    new Color[] {new Color (1,1,1,1), new Color (1,1,1,1), new Color (1,1,1,1)},
			    new Color[] {new Color (0,0,0,0), new Color (1,1,1,1), new Color (0,0,0,0)}
			};
			
		}
		
		if(maskTexture!=null){
			mTex = maskTexture.sprite.texture;
			mask = new Color[mTex.width][];
			for(int i = 0;i < mTex.width;i++){
				mask[i] = new Color[mTex.height];
				for(int j = 0;j < mTex.height;j++){
					mask[i][j] = mTex.GetPixel(i,j);
				}
			}
		} else {
			mask = new Color[][] {
			    new Color[] {new Color (0,0,0,0), new Color (1,1,1,1), new Color (0,0,0,0)},
			    new Color[] {new Color (1,1,1,1), new Color (1,1,1,1), new Color (1,1,1,1)},
			    new Color[] {new Color (0,0,0,0), new Color (1,1,1,1), new Color (0,0,0,0)}
			};
		}
	}
	
	void OnMouseDown(){
		// Both points start at the press, so the first drag distance is measured from there.
		Vector3 mp = MouseToGameObject (Input.mousePosition, sr, tex);
		curPosition.x = mp.x;
		curPosition.y = mp.y;
		prevPosition.x = mp.x;
		prevPosition.y = mp.y;
	}
	
	Vector3 MouseToGameObject(Vector3 mouse, SpriteRenderer sr, Texture2D tx){
		w = sr.bounds.max.x - sr.bounds.min.x;
		h = sr.bounds.max.y - sr.bounds.min.y;
		scaleX = 1.0f;
		scaleY = 1.0f;
		Vector3 temp = Camera.main.ScreenToWorldPoint (mouse);
		temp = sr.transform.worldToLocalMatrix.MultiplyPoint (temp);
		temp.x *= (tx.width * scaleX) / w;
		temp.y *= (tx.height * scaleY) / h;
		temp.z = 0f;
		// Adds half the texture size, so a local point at 0 maps to the texture's middle: with a
		// 256-pixel-wide texture, x 0 becomes 128.
		temp.x += (tx.width) * 0.5f;
		temp.y += (tx.height) * 0.5f;
		return temp;
	}
	
	void OnMouseUp(){
		if (exist) {
			draw();
		}
	}
	
	void OnMouseDrag(){
		Vector3 mp = MouseToGameObject (Input.mousePosition, sr, tex);
		curPosition.x = mp.x;
		curPosition.y = mp.y;
		
		transition = curPosition - prevPosition;
		// Small moves accumulate: with delta 20, steps of 15 then 10 give 25 from prevPosition, so
		// only the second draws, because prevPosition advances only when a segment is drawn.
		if (transition.magnitude > delta) {
			if(exist){
				draw();
			}
			prevPosition = curPosition;
		}
		
	}
	
	
	public void Push(){
		Vector3 mp = MouseToGameObject (Input.mousePosition, sr, tex);
		curPosition.x = mp.x;
		curPosition.y = mp.y;
		transition = curPosition - prevPosition;
		if (transition.magnitude > delta) {
			draw();
			prevPosition = curPosition;
		}
	}
	
	void draw(){
		if (continuous) {
			// Steps one pixel along the longer axis and interpolates the other, so the line has no
			// gaps: from (0,0) to (10,4), i = 5 gives k 0.5 and j 2.
			if(Mathf.Abs (transition.x) > Mathf.Abs (transition.y)){
				if(prevPosition.x < curPosition.x){
					for(int i = (int)prevPosition.x;i <= curPosition.x;i++){
						float k = (i - prevPosition.x) / transition.x;
						int j = (int)(prevPosition.y + k * transition.y);
						drawBrush(i, j);
					}
				} else {
					for(int i = (int)prevPosition.x;i >= curPosition.x;i--){
						float k = (i - prevPosition.x) / transition.x;
					    int j = (int)(prevPosition.y + k * transition.y);
						drawBrush(i, j);
					}
				}
			} else {
				if(prevPosition.y < curPosition.y){
					for(int i = (int)prevPosition.y;i <= curPosition.y;i++){
						float k = (i - prevPosition.y) / transition.y;
						int j = (int)(prevPosition.x + k * transition.x);
						drawBrush(j, i);
					}
				} else {
					for(int i = (int)prevPosition.y;i >= curPosition.y;i--){
						float k = (i - prevPosition.y) / transition.y;
						int j = (int)(prevPosition.x + k * transition.x);
						drawBrush(j, i);
					}
				}
			}
		} else {
			drawBrush ((int)curPosition.x, (int)curPosition.y);
		}
		// Uploads this segment's SetPixels changes once, without rebuilding mipmaps.
		sr.sprite.texture.Apply (false);
	}
	
	void drawBrush(int x, int y){
		int xx = (int)(brush.Length * 0.5f);
		int yy = (int)(brush[0].Length * 0.5f);
		// Clips the stamp to the texture. With a 3-wide brush xx is 1, so w1 is at most 2; at x 0,
		// tx1 is 0 and w1 is 1.
		int tx1 = Mathf.Min(Mathf.Max(x - xx, 0), tex.width);
		int ty1 = Mathf.Min(Mathf.Max(y - yy, 0), tex.height);
		int w1 = Mathf.Min(Mathf.Min(xx * 2, tex.width - tx1), x - tx1 + xx);
		int h1 = Mathf.Min(Mathf.Min(yy * 2, tex.height - ty1), y - ty1 + yy);
		Debug.Log ("WACHHHH " + brush.Length.ToString () + " " + brush[0].Length.ToString ());
		if(w1>0 && h1>0){
			c = new Color[w1 * h1];
			curr = tex.GetPixels(tx1, ty1, w1, h1);
			// The mask is read over the same pixel rectangle as the target, so it lines up with
			// the texture rather than with the brush.
			cmask = mTex != null ? mTex.GetPixels(tx1, ty1, w1, h1) : null;
			for(int j = 0;j < h1;j++){
				for(int i = 0;i < w1;i++){
					// The brush's part left after clipping starts tx1 - (x - xx) columns and
					// ty1 - (y - yy) rows in.
					c[j * w1 + i] = brush[tx1 - x + xx + i][ty1 - y + yy + j];
					// GetPixels returns rows bottom-up, so j*w1+i is row j, column i. The existing
					// pixel's alpha weights it over the brush: ca 0.25, brush r 1, old r 0 gives
					// 0.75. Where a mask is set and clear there, the old pixel stays.
					if(cmask == null || cmask[j * w1 + i].a != 0){
						float ca = curr[j * w1 + i].a;
						c[j * w1 + i].r = c[j * w1 + i].r * (1 - ca) + curr[j * w1 + i].r * ca;
						c[j * w1 + i].g = c[j * w1 + i].g * (1 - ca) + curr[j * w1 + i].g * ca;
						c[j * w1 + i].b = c[j * w1 + i].b * (1 - ca) + curr[j * w1 + i].b * ca;
						c[j * w1 + i].a = c[j * w1 + i].a * (1 - ca) + ca;
					} else {
						c[j * w1 + i] = curr[j * w1 + i];
					}
				}
			}
			tex.SetPixels(tx1, ty1, w1, h1, c);
		}
		// Drops the per-stamp buffers; each stamp allocates new ones.
		curr = null;
		c = null;
	}

	// Update is called once per frame
	void Update () {
	}
}
