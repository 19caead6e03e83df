/*
 * An EnemyMinion that swings its hands and, when touched, drops a gold coin and launches the
 * player upward. The hand animation is built once in Awake, played by Activate, and paused on
 * despawn and on disintegrate.
 */
using UnityEngine;
using Holoville.HOTween;

public class EvilBot : EnemyMinion
{

    public Transform leftHand;
    public Transform rightHand;
    public Transform lootPivot;
    Sequence handAnimation;

    protected override void Awake()
    {
        base.Awake();
        CreateHandAnimation();
    }

    private void CreateHandAnimation()
    {
        // The hands start tilted opposite ways and swap to the mirror angles over 0.6 s. Inserting
        // both tweens at time 0 makes them move together, and Yoyo swings them back.
        leftHand.localRotation = Quaternion.Euler(0, 0, -15);
        rightHand.localRotation = Quaternion.Euler(0, 0, 15);

        handAnimation = new Sequence(new SequenceParms().AutoKill(false).Loops(-1, LoopType.Yoyo));

        handAnimation.Insert(0, HOTween.To(leftHand, 0.6f, new TweenParms().Prop("localRotation", new Vector3(0, 0, 15), false).Ease(EaseType.EaseInOutQuad)));
        handAnimation.Insert(0, HOTween.To(rightHand, 0.6f, new TweenParms().Prop("localRotation", new Vector3(0, 0, -15), false).Ease(EaseType.EaseInOutQuad)));
    }

    public override void Activate()
    {
        base.Activate();
        handAnimation.Play();
    }

    public override void OnPlayerEnter()
    {
        // The coin appears at the bot's position, raised by the loot pivot's local height, and
        // takes the rotation of the moving pivot.
        CoinGold coin = PoolManager.Instance.Spawn<CoinGold>("CoinGold", (transform.position + 
            new Vector3(0, lootPivot.localPosition.y, 0)), horizontalPivot.rotation);

        coin.name = "__******Coin";
        // The coin's info is taken from its own state before it is activated.
        coin.towerObjectInfo = coin.GetPlatformInfo();
        coin.Activate();

        // The base call stops the bot's movement, plays its effects and hides it before the player
        // is launched.
        base.OnPlayerEnter();

        // This jump strength of 150 is lower than the 255 used by PlatformBounce.
        PlayerController.instance.Jump(150);
    }

    public override void OnDespawn()
    {
        handAnimation.Pause();
        base.OnDespawn();
    }

    public override void Disintegrate()
    {
        base.Disintegrate();
        if (handAnimation != null)
        {
            handAnimation.Pause();
        }
    }
}
