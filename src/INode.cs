/*
 * Base MonoBehaviour for a levelled item. Awake takes the instance ID as a unique index and hides
 * the optional effect. Init stores the level and the transform. Subclasses override the zero or
 * null stat getters with their own data. Each frame the effect is shown and spun only while this
 * node's level equals the Inventory's hold_level.
 */
using UnityEngine;

public class INode : MonoBehaviour
{
    [Header("Effect")]
    [SerializeField]
    private Transform effectTrans;

    [Header("Icon")]
    [SerializeField] SpriteRenderer icon;

    private int index;
    private Vector2 position;
    /// <summary>
    /// Set only in Init, so SetRendererPosition works only after Init has run.
    /// </summary>
    Transform transform;
    private int level;
    private bool is_busy;

    private void Awake()
    {
        index = GetInstanceID();

        if (effectTrans != null)
        {
            effectTrans.gameObject.SetActive(false);
        }
    }

    public virtual void Init(int _level)
    {
        transform = gameObject.transform;
        level = _level;
    }

    public void SetPosition(Vector2 _position) => position = _position;
    public void SetRendererPosition(Vector3 _position) => transform.position = _position;
    public void SetBusy(bool is_state) => is_busy = is_state;

    public int GetIndex() => index;
    public Vector2 GetPosition() => position;
    public int GetLevel() => level;
    public virtual int GetMinDamage() => 0;
    public virtual int GetMaxDamage() => 0;
    public virtual int GetHp() => 0;
    public virtual float GetBlockChange() => 0;
    public virtual int GetDef() => 0;
    public virtual Ability[] GetAbility() => null;
    public Sprite GetIcon() => icon.sprite;

    public void FxInit() => Helper.FxPutNode(icon.transform, null);

    protected void SetIcon(Sprite _sprite) => icon.sprite = _sprite;

    public virtual void TouchBusy() { }
    public bool IsBusy() => is_busy;

    public virtual void ReturnToPools() { }

    #region Unity Event
    /// <summary>
    /// Without an effect transform this returns early and does nothing.
    /// </summary>
    private void Update()
    {
        if (effectTrans == null) return;
        if (GetLevel() == Singleton<Inventory>.Instance.hold_level)
        {
            effectTrans.gameObject.SetActive(true);
            // Turns at 60 degrees per second, so a 0.02 s frame turns it 1.2 degrees about the z
            // axis.
            effectTrans.Rotate(-Vector3.forward * Time.deltaTime * 60f);
        }
        else
        {
            effectTrans.gameObject.SetActive(false);
        }
    }
    #endregion
}
