// Stand-in for Telbevex Sprite Deformer's SpritePoint (Telbevex.SpriteDeformerTools), as
// src/Telbevex/SpriteDeformerTools/Edge.cs reads it: a point with its position on the sprite.
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
    [System.Serializable]
    public class SpritePoint
    {
        public Vector2 spritePosition;
    }
}
