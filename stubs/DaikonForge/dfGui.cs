// Stand-in for the Daikon Forge GUI controls (dfControl, dfLabel, ...). Our own small stand-in, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class dfMouseEventArgs
{
}

public class dfControl : MonoBehaviour
{
    [SerializeField] private Vector2 size;
    public Vector3 Position;
    public float Opacity = 1f;

    public event Action<dfControl, dfMouseEventArgs> Click;
    public event Action<dfControl, Vector2> SizeChanged;

    public Vector2 Size
    {
        get { return size; }
        set
        {
            if (size == value) return;
            size = value;
            if (SizeChanged != null) SizeChanged(this, value);
        }
    }

    public float Width
    {
        get { return size.x; }
    }

    // The host's click.
    public void DoClick()
    {
        if (Click != null) Click(this, new dfMouseEventArgs());
    }
}

public class dfPanel : dfControl
{
}

public class dfLabel : dfControl
{
    [SerializeField] private string text = "";
    public float TextScale = 1f;
    public dfFont Font;

    public event Action<dfControl, string> TextChanged;

    public string Text
    {
        get { return text; }
        set
        {
            if (text == value) return;
            text = value;
            if (TextChanged != null) TextChanged(this, value);
        }
    }
}

public class dfButton : dfControl
{
    public string BackgroundSprite = "";
    public string Text = "";
}

public class dfSprite : dfControl
{
    public string SpriteName = "";
    public dfAtlas Atlas;
}

public class dfProgressBar : dfControl
{
    public float MaxValue = 100f;
    public float Value;
}

public class dfAtlas
{
    public class ItemInfo
    {
        public string name;
        public Vector2 sizeInPixels;
    }

    public List<ItemInfo> Items = new List<ItemInfo>();
}

// A monospaced font: every character is CharWidth wide.
public class dfFont
{
    public float CharWidth = 10f;

    public dfFontRenderer ObtainRenderer()
    {
        return new dfFontRenderer(this);
    }
}

public class dfFontRenderer
{
    private readonly dfFont font;

    public dfFontRenderer(dfFont font)
    {
        this.font = font;
    }

    // Only the width is measured.
    public Vector2 MeasureString(string text)
    {
        return new Vector2(text.Length * font.CharWidth, 0f);
    }
}

public abstract class dfTweenPlayableBase : MonoBehaviour
{
    public string TweenName = "";

    public abstract void Play();
}

// Drives a control's Opacity from StartValue to EndValue over Length seconds, one step per frame.
public class dfTweenFloat : dfTweenPlayableBase
{
    public float StartValue;
    public float EndValue = 1f;
    public float Length = 1f;
    /// <summary>
    /// Daikon Forge's float tween targets a member of any component. In this stub, Target is the
    /// control whose Opacity moves, and a null Target falls back to the dfControl on this object.
    /// </summary>
    public dfControl Target;

    private bool playing;
    private float elapsed;
    private float playTime;

    public override void Play()
    {
        playing = true;
        elapsed = 0f;
        playTime = Time.time;
        Control().Opacity = StartValue;
    }

    private dfControl Control()
    {
        return Target != null ? Target : GetComponent<dfControl>();
    }

    void Update()
    {
        // The frame that played it does not count.
        if (!playing || Time.time == playTime) return;
        elapsed += Time.deltaTime;
        float t = Length > 0f ? Mathf.Min(1f, elapsed / Length) : 1f;
        Control().Opacity = StartValue + (EndValue - StartValue) * t;
        if (t >= 1f) playing = false;
    }
}
