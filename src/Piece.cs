/*
 * Holds one slice's size and sprite renderer; Init sets both, and SetOrder changes the renderer's
 * sorting order to restack it.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
    private int _size;
    public SpriteRenderer _spriteRenderer;
    public int GetSize { get { return _size; } }

    public void SetOrder(int value)
    {
        _spriteRenderer.sortingOrder = value;
    }

    public void Init(int size, Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;
        _size = size;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
