// Stand-in for the Unity engine (not Unity): sprites, textures, the camera, text and sound, with only
// the members that the game calls. Nothing is drawn and no sound is made; pixels are kept for real.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID, sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, new Vector3());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? new Vector3() : sprite.bounds.size, scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
            }
        }
    }

    /// <summary>A texture shown at 100 pixels a world unit, centred on its object.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The size here always assumes 100 pixels a unit and a centred pivot, where Unity uses the
        /// sprite's own pixelsPerUnit and pivot.
        /// </summary>
        public Bounds bounds => new Bounds(new Vector3(), new Vector3(texture.width / 100f, texture.height / 100f, 0));
    }

    /// <summary>Pixels in rows from the bottom up, as the engine keeps them.</summary>
    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Indexes the array directly, so coordinates outside the texture throw here, where Unity
        /// clamps or repeats them by wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads changed pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

        /// <summary>The sprite of Resources/&lt;path&gt;.png beside the build, the same each time; null where there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Sprite sprite))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                if (File.Exists(file))
                {
                    ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
                    var colors = new Color[image.Width * image.Height];
                    for (int i = 0; i < colors.Length; i++)
                    {
                        int at = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
                        colors[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
                    }
                    var texture = new Texture2D(image.Width, image.Height);
                    texture.SetPixels(0, 0, image.Width, image.Height, colors);
                    sprite = new Sprite { name = Path.GetFileName(path), texture = texture };
                }
                loaded[path] = sprite;
            }
            return sprite as T;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Takes the first active object with a Camera, where Unity looks for the camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (2 * screen.x / Screen.width - 1) * orthographicSize * aspect,
                p.y + (2 * screen.y / Screen.height - 1) * orthographicSize, p.z + screen.z);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only writes a console line; no sound is played.
        /// </summary>
        public void Play() { Console.WriteLine("AudioSource.Play: " + name); }
    }
}
