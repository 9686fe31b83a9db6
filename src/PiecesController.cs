/*
 * Runs a group of PiecesSlide parts as one falling piece. Awake subscribes to each part's hit and
 * stop events. The first hit on a Pieces or Bread collider swaps every collider to
 * endPhysicsMaterial and starts each part's position check, and the hit field then routes later
 * contacts to the second switch. Once all parts report stopped, they are frozen, the piece goes to
 * the hand, score is added and spawning resumes. A Death contact destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class PiecesController : MonoBehaviour
{
    /// <summary>
    /// Every loop in this class walks this array and uses each part's collider, rigidbody,
    /// hingeJoint or renderer, so those must be assigned.
    /// </summary>
    public PiecesSlide[] piecesSlide;
    public PhysicsMaterial2D startPhysicsMaterial;
    public PhysicsMaterial2D endPhysicsMaterial;
    /// <summary>
    /// Null until the first Pieces or Bread contact. While it is set, Death or Pan contacts clear
    /// it again.
    /// </summary>
    public GameObject hit;
    void Awake()
    {
        InitDetectHitHandler();
        InitSettingStopChangePosition();
    }

    void InitSettingStopChangePosition()
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].StopChangePositionAction += StopChangePositionHandler;
        }
    }
    void InitDetectHitHandler()
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].DetectHitEvent += OnHitHandler;
        }
    }
    void ChangePhysicsMaterial(PhysicsMaterial2D material)
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].collider.sharedMaterial = material;
        }
    }

    void OnHitHandler(Collider2D coll)
    {
        //OnHit with 2 divisions, Division 1 is detect hit with the layer at startup. (Pan or Piece) Then change the condition to trigger another segment 2.
        if (hit == null)
        {
            switch (coll.tag)
            {
                case nameof(ConstTag.Death):
                    // GameOver and stopping the checks happen only with a positive score. At zero
                    // score the piece is just destroyed and spawning allowed again.
                    if (MonoSingleton<GameController>.Instance.currentScore > 0)
                    {
                        MonoSingleton<GameController>.Instance.GameOver();
                        StopAllCheckChangePositionElement();
                    }
                    MonoSingleton<GameController>.Instance.recipe.isAllowSpawn = true;
                    Destroy(gameObject);
                    break;
                case nameof(ConstTag.Pieces):
                    hit = coll.gameObject;
                    Debug.Log("hit PIECES - PIECES");

                    // Set on every part's collider so the whole piece changes friction and
                    // bounciness together after the first contact.
                    ChangePhysicsMaterial(endPhysicsMaterial);
                    // Starts each part's position sampling, which ends in
                    // StopChangePositionHandler calls as parts settle.
                    StartAllCheckChangePositionElement();
                    MonoSingleton<AudioManager>.Instance.PlayAudio(AudioName.Click1);
                    break;
                case nameof(ConstTag.Bread):
                    hit = coll.gameObject;
                    Debug.Log("hit PIECES - BREAD");

                    ChangePhysicsMaterial(endPhysicsMaterial);
                    StartAllCheckChangePositionElement();
                    MonoSingleton<AudioManager>.Instance.PlayAudio(AudioName.Click1);
                    break;

                default:
                    break;
            }
        }
        else
        {
            switch (coll.tag)
            {
                case nameof(ConstTag.Death):
                    if (MonoSingleton<GameController>.Instance.currentScore > 0)
                    {
                        MonoSingleton<GameController>.Instance.GameOver();
                        StopAllCheckChangePositionElement();
                    }
                    hit = null;
                    MonoSingleton<GameController>.Instance.recipe.isAllowSpawn = true;
                    Destroy(gameObject);
                    break;
                // Landing on the pan after an earlier hit clears hit, cancels every part's check
                // so no stop event follows, and blocks spawning.
                case nameof(ConstTag.Pan):
                    hit = null;
                    for (int i = 0; i < piecesSlide.Length; i++)
                        piecesSlide[i].StopCheckChangePosition();
                    MonoSingleton<GameController>.Instance.recipe.isAllowSpawn = false;
                    break;

                default:
                    break;
            }
        }
    }

    void StartAllCheckChangePositionElement()
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].StartCheckChangePosition();
        }
    }

    void StopAllCheckChangePositionElement()
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].StopCheckChangePosition();
        }
    }

    void StopChangePositionHandler()
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            // Returns unless every part has set hasStopChangePosition, so only the call from the
            // last part to settle goes on. With three parts, the first two callbacks end here.
            if (piecesSlide[i].hasStopChangePosition == false) return;
        }

        for (int i = 0; i < piecesSlide.Length; i++)
        {
            // Making each body kinematic and disabling its hinge pins the settled piece so later
            // contacts cannot move it.
            piecesSlide[i].StopCheckChangePosition();

            //freeze while to next to cook
            piecesSlide[i].rigibody.freezeRotation = true;
            piecesSlide[i].rigibody.isKinematic = true;
            piecesSlide[i].rigibody.bodyType = RigidbodyType2D.Kinematic;
            piecesSlide[i].rigibody.useFullKinematicContacts = true;
            piecesSlide[i].hingeJoint.enabled = false;
        }

        Debug.Log("Done - next to spwan new material");

        // Add to hand first, so the allowed-number check below counts the new piece.
        MonoSingleton<GameController>.Instance.hand.AddPiecesToHand(this);
        MonoSingleton<GameController>.Instance.AddScore();
        // If the count is exceeded, spawning resumes only in MoveY's completion callback, after
        // the additional-pieces count is raised. Otherwise it resumes at once.
        if (MonoSingleton<GameController>.Instance.IsExceedAllowedNumber())
        {
            //skewer move down then spawn piece
            MonoSingleton<GameController>.Instance.hand.bottomHand.MoveY(-1.6f, 0.2f, () =>
            {
                MonoSingleton<GameController>.Instance.IncreasedAdditionalPieces();
                OnSpawnNewPieces();
            });
        }
        else
        {
            OnSpawnNewPieces();
        }
    }

    /// <summary>
    /// Sets both recipe flags together and is reached only after the piece is frozen and in the
    /// hand.
    /// </summary>
    void OnSpawnNewPieces()
    {
        MonoSingleton<GameController>.Instance.recipe.isAllowSpawn = true;
        MonoSingleton<GameController>.Instance.recipe.isCanSpawn = true;
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < piecesSlide.Length; i++)
        {
            piecesSlide[i].renderer.color = color;
        }
    }
}
