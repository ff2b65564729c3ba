using UnityEngine;
using System;


[ExecuteInEditMode]
public class TextureAnimator : MonoBehaviour {
    private int numberToAnimate = 0;
    private int lastNum;

    //these are set in the inspector
    public bool incrementListLength = false;
    public bool decrementListLength = false;
    public Material[] textureList;
    public bool[] enable_animation;
    public float[] fps;
    public int[] frames;
    public int[] columns;
    public int[] rows;



    // Use this for initialization
    void Start () {
        // Syncs the count to an inspector-filled list, but never shrinks it when the count is
        // already at or above the list length.
        if (textureList != null && numberToAnimate < textureList.Length) { //if numberToAnimate has been manually set to be below textureList.length then it's probably working and don't need to reset
            numberToAnimate = textureList.Length;
            lastNum = numberToAnimate;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (incrementListLength)
        {
                numberToAnimate++;
                incrementListLength = false;
        }else if (decrementListLength)
        {
                if (numberToAnimate > 0)
                {
                    numberToAnimate--;
                }
                decrementListLength = false;
        }

        if (lastNum != numberToAnimate)
        {
            // All six arrays are resized together so every index always refers to the same entry's
            // settings.
            Array.Resize(ref textureList, numberToAnimate);
            Array.Resize(ref enable_animation, numberToAnimate);
            Array.Resize(ref fps, numberToAnimate);
            Array.Resize(ref frames, numberToAnimate);
            Array.Resize(ref columns, numberToAnimate);
            Array.Resize(ref rows, numberToAnimate);


            if (numberToAnimate > lastNum)
            {
                if (gameObject.GetComponent(typeof(Renderer)) != null)
                {
                    textureList[lastNum] = GetComponent<Renderer>().sharedMaterial;
                }
                else
                {
                    // The asset database is editor-only, so a player build leaves this entry empty.
#if UNITY_EDITOR
                    textureList[lastNum] = (Material)UnityEditor.AssetDatabase.LoadAssetAtPath("Assets/_Materials/tile_Lab_big.mat", typeof(Material));
#endif
                }
                enable_animation[lastNum] = true;
                fps[lastNum] = 10;
                frames[lastNum] = 1;
                columns[lastNum] = 1;
                rows[lastNum] = 1;
            }
            lastNum = numberToAnimate;
        }

        for (int i = 0; i < numberToAnimate; i++) {
            if (enable_animation[i])
            {
                int index = (int)Mathf.Floor(Time.time * fps[i]);
                // frames must be at least 1 and columns and rows non-zero, or the modulo and
                // division fail.
                index = index % frames[i];

                Vector2 offset = new Vector2(1.0f / columns[i], 1.0f / rows[i]);

                var uIndex = index % columns[i];
                // Integer division; for example index 5 with 4 columns gives row 1, column 1.
                var vIndex = index / columns[i];

                // Rows count from the top because the V origin is at the bottom; with 2 rows row 0
                // sits at offset 0.5.
                var offsetVector = new Vector2(uIndex * offset.x, Mathf.Repeat(1.0f - offset.y - vIndex * offset.y, 1.0f));

                // These changes go into the shared material asset, so every renderer using it
                // animates in step.
                textureList[i].SetTextureOffset("_MainTex", offsetVector);
                textureList[i].SetTextureScale("_MainTex", offset);
            }
        }
    }
}
