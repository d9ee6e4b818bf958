// Stand-in for Unity's rendering, animation and audio (UnityEngine): Sprite, AudioClip, Material, SpriteRenderer, LineRenderer, Animator, AudioSource. Nothing is drawn; sounds print a line.
namespace UnityEngine
{
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            // Grows the list for an index past the end; Unity's SetPosition needs the index below
            // positionCount and reports an error otherwise.
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) => positions[index];
    }

    // No clips: Play only records the state; layer weights are kept (layer 0 weighs 1).
    public class Animator : Behaviour
    {
        float[] layerWeights = { 1f, 0f };
        string state;

        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex >= layerWeights.Length) System.Array.Resize(ref layerWeights, layerIndex + 1);
            layerWeights[layerIndex] = weight;
        }
        public float GetLayerWeight(int layerIndex) => layerIndex < layerWeights.Length ? layerWeights[layerIndex] : 0f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip sound)
        {
            if (sound != null && !mute) System.Console.WriteLine("[sound] " + sound.name);
        }
        public void Play()
        {
            isPlaying = true;
            if (clip != null && !mute) System.Console.WriteLine("[music] " + clip.name);
        }
        public void Stop() { isPlaying = false; }
    }
}
