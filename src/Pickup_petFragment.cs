using UnityEngine;
/// <summary>
/// Pet fragment pickup that credits one fragment of targetPetId to the pet before the normal pickup
/// handling runs.
/// </summary>
public class Pickup_petFragment : Pickup {

    public Transform petRoot;

    public int targetPetId = 0;

    public void Start() {
        base.Start();
    }

    /// <summary>
    /// Shows only the child named after the pet ID.
    /// </summary>
    public void Init(int targetPetId)
    {
        this.targetPetId = targetPetId;
        petRoot.SetAllChildInactive();
        petRoot.SetChildActive(targetPetId.ToString(), true);
        EventCollection.EventSend_Pet((int)EventCollection.PetOptions.InitPetFragment, targetPetId);
    }

    public void FixedUpdate() {
        base.FixedUpdate();
    }


    public override void OnTriggerEnter(Collider col) {
        Player player = col.gameObject.GetComponentInParent<Player>();
        if (player)
        {
            // The fragment is credited before base decides to remove the item; one the guide
            // holds (canTrigger off) is credited only once it is let go and taken.
            if (player == Player.GetMyPlayer() || RobotGameManager.robotPlayer == player)
            {
                if (canTrigger && Common.FrameCount() > invFrame)
                {
                    DataManager.PetUpdateFragments(targetPetId, 1);
                }
            }
        }
        base.OnTriggerEnter(col);
    }

    public void OnTriggerStay(Collider col) {
        base.OnTriggerStay(col);
    }
}
