// Stand-in for ex2D, the 2D sprite renderer: its sprites, fonts and animations keep what the game
// sets on them. Nothing is drawn.
using UnityEngine;

public class exAtlas
{
}

public class exSprite : Component
{
    public float width;
    public int index;
    public exSpriteAnimation spanim;

    public void SetSprite(exAtlas atlas, int index)
    {
        this.index = index;
    }
}

public class exSpriteAnimation : Component
{
    public string playing;

    // Records the clip that plays.
    public void Play(string name)
    {
        playing = name;
    }
}

public class exSpriteFont : Component
{
    public string text;
}
