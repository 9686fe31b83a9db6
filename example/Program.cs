// The start: does the Unity engine's part in a console. It builds the scene that Unity would load,
// drops one piece per argument, delivers the piece's contacts and runs the frames.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public const float FrameLength = 1f / 60f;

    public static void Main(string[] args)
    {
        BuildScene(2);
        GameController game = MonoSingleton<GameController>.Instance;
        foreach (string arg in args)
        {
            if (arg.StartsWith("popup="))
            {
                Popup popup = OpenPopup(800f, 300f);
                popup.SetHeight(float.Parse(arg.Substring("popup=".Length), CultureInfo.InvariantCulture));
                Vector2 size = popup.GetComponent<RectTransform>().sizeDelta;
                Console.WriteLine($"popup width={size.x} height={size.y}");
                continue;
            }
            Play(arg);
            Console.WriteLine($"score={game.currentScore} hand={game.hand.pieces.Count} bottomHand.y={game.hand.bottomHand.transform.position.y} " +
                $"isAllowSpawn={game.recipe.isAllowSpawn} isCanSpawn={game.recipe.isCanSpawn} gameOver={game.isGameOver}");
        }
    }

    /// <summary>
    /// A fresh scene, as Unity would load it.
    /// </summary>
    public static void BuildScene(int allowedNumber)
    {
        Engine.NewScene();
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.clips = Array.ConvertAll(Enum.GetNames<AudioName>(), clipName => new AudioClip { name = clipName });
        new GameObject("FBAnalytics").AddComponent<FBAnalytics>();
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.allowedNumber = allowedNumber;
        game.recipe = new GameObject("Recipe").AddComponent<Recipe>();
        game.hand = new GameObject("Hand").AddComponent<Hand>();
        game.hand.bottomHand = new GameObject("BottomHand").AddComponent<BottomHand>();
        game.hand.bottomHand.transform.SetParent(game.hand.transform);
    }

    /// <summary>
    /// A piece as its prefab is: two wired parts, piecesSlide set before activation, placed above the stack.
    /// </summary>
    public static PiecesController DropPiece()
    {
        Hand hand = MonoSingleton<GameController>.Instance.hand;
        GameObject pieceObject = new GameObject("Piece");
        pieceObject.SetActive(false);
        pieceObject.transform.position = hand.bottomHand.transform.position + new Vector3(0f, 1.6f * (hand.pieces.Count + 1), 0f);
        PiecesController piece = pieceObject.AddComponent<PiecesController>();
        piece.endPhysicsMaterial = new PhysicsMaterial2D { name = "End" };
        piece.piecesSlide = new PiecesSlide[2];
        for (int i = 0; i < piece.piecesSlide.Length; i++)
        {
            PiecesSlide part = new GameObject("Part" + i).AddComponent<PiecesSlide>();
            part.transform.SetParent(pieceObject.transform);
            part.transform.position = pieceObject.transform.position + new Vector3(i - 0.5f, 0f, 0f);
            part.rigibody = part.gameObject.AddComponent<Rigidbody2D>();
            part.hingeJoint = part.gameObject.AddComponent<HingeJoint2D>();
            part.collider = part.gameObject.AddComponent<Collider2D>();
            part.renderer = part.gameObject.AddComponent<SpriteRenderer>();
            piece.piecesSlide[i] = part;
        }
        pieceObject.SetActive(true);
        return piece;
    }

    /// <summary>
    /// One contact of the piece's first part with a surface of that tag; the death zone is a trigger.
    /// </summary>
    public static void Touch(PiecesController piece, string tag)
    {
        Collider2D surface = new GameObject(tag) { tag = tag }.AddComponent<Collider2D>();
        GameObject part = piece.piecesSlide[0].gameObject;
        if (tag == nameof(ConstTag.Death))
        {
            part.SendMessage("OnTriggerEnter2D", surface);
        }
        else
        {
            part.SendMessage("OnCollisionEnter2D", new Collision2D { collider = surface });
        }
    }

    /// <summary>
    /// Drops a piece, delivers its comma-separated contacts in order, then runs one second of frames.
    /// </summary>
    public static PiecesController Play(string tags)
    {
        PiecesController piece = DropPiece();
        foreach (string tag in tags.Split(','))
        {
            Touch(piece, tag);
        }
        RunFrames(1f);
        return piece;
    }

    public static void RunFrames(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / FrameLength); frame > 0; frame--)
        {
            Engine.Frame(FrameLength);
        }
    }

    public static Popup OpenPopup(float width, float height)
    {
        GameObject popupObject = new GameObject("Popup");
        popupObject.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return popupObject.AddComponent<Popup>();
    }
}
