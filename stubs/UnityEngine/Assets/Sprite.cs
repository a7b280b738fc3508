// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot; nothing is drawn.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit = 100f;

        /// <summary>A blank sprite: what Resources and the filling of serialized fields hand out.</summary>
        public Sprite()
        {
        }

        /// <summary>
        /// A sprite over rect of texture; pivot is normalized (0..1) over the rect. As in Unity, a
        /// null texture gives null, and a rect reaching past the texture throws ArgumentException.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                return null;
            }
            if (rect.xMax > texture.width || rect.yMax > texture.height)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Could not create sprite ({0}, {1}, {2}, {3}) from a {4}x{5} texture.",
                    rect.x, rect.y, rect.width, rect.height, texture.width, texture.height));
            }
            if (pixelsPerUnit <= 0f)
            {
                throw new ArgumentException("pixelsPerUnit must be set to a positive non-zero value.");
            }
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.m_PixelsPerUnit = pixelsPerUnit;
            sprite.name = string.Empty;
            return sprite;
        }
    }
}
