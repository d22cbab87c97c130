// Stand-in for Unity (UnityEngine): the renderer, particle and animation components the scripts
// touch. Nothing is drawn or animated; they keep what is set on them.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color;
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        Color _startColor;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public Color startColor { get => _system._startColor; set => _system._startColor = value; }
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) { }
    }
}
