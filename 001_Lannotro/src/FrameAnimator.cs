/*
 * Cycles a sprite array on a SpriteRenderer added at Start, choosing the frame from time since
 * level load.
 */
using UnityEngine;

public class FrameAnimator : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;

    public Sprite[] sprites;

    public int framePerSecond;

    void Start()
    {
        spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
    }

    void Update()
    {
        int index =(int) (Time.timeSinceLevelLoad * framePerSecond);
        // For example, at 4 fps after 2.5 seconds the index is 10, which wraps to 2 with 4
        // sprites.
        index = index % sprites.Length;
        spriteRenderer.sprite = sprites[index];
    }
}
