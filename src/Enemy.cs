public partial class Enemy : GameObj {
    /// <summary>
    /// Enemy's combat and behaviour settings; ranges are world distances.
    /// </summary>
    public float attackRange;
    public float attackPercent;
    public float wakeRange;
    public float sleepRange;
    public float shootAngle;
    public float rewardRatio;
    private int coinCount;
    private float xp = 10f;
}
