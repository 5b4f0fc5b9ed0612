// Stand-in for the ScoreFlash asset: records each pushed message (text, colour, the object it follows); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
    public class Message
    {
        public string Text;
        public Color Color;
        public ScoreFlashFollow3D Follow;
    }

    public readonly List<Message> Messages = new List<Message>();

    public void PushLocal(object message)
    {
        Messages.Add(new Message { Text = message?.ToString(), Color = Color.white });
    }

    public void PushWorld(ScoreFlashFollow3D follow, object message, Color color)
    {
        Messages.Add(new Message { Text = message?.ToString(), Color = color, Follow = follow });
    }
}

public class ScoreFlashFollow3D : MonoBehaviour
{
    public Renderer targetRenderer;
    public Vector3 worldPositionOffset;
}
