using UnityEngine;

public class Attack : MonoBehaviour {

	[SerializeField]
	public string skillname = string.Empty;
	[SerializeField]
	public Vector2 Velocity = Vector2.zero;
    public bool isCri, isForce;
    public float etc_rate = 1.0f;
    public float speed;
	/// <summary>
	/// Scratch multiplier; the Damage getter resets it on every read, so no value carries over
	/// between reads.
	/// </summary>
	private float _result = 1.0f;
    Mask usedMask;

    void Awake() {
        // The mask is looked up once here, so a mask change after Awake is not seen by Damage.
        usedMask = Mask.UsedMask();
    }

    void Hide() {
        this.gameObject.SetActive( false );
    }

    /// <summary>
    /// Every read rolls the critical check and the variance again and overwrites isCri, so read it
    /// once per hit.
    /// </summary>
    public long Damage {
        get {
            _result = 1;

            if( skillname != string.Empty ) {
                if( Skill.CheckByCode( skillname ) ) {
                    // A known skill multiplies its Rate by etc_rate, e.g. Rate 2 and etc_rate 1.5
                    // give 3.
                    _result = Skill.GetByCode( skillname ).Rate * etc_rate;
                } else {
                    _result *= etc_rate;
                }
                
                // Potency applies only when this skill is the mask's active skill.
                if( usedMask != null && skillname.Equals( usedMask.Definition.ActiveSkillName ) ) {
                    _result *= usedMask.Potency;
                }
            } else {
                _result = 1.0f;
            }

            float maskDamage = 1;
            float maskCriticalRate = 1;
            float maskCriticalDamage = 1;

            if( usedMask != null ) {
                maskDamage = usedMask.Damage;
                maskCriticalRate = usedMask.CriticalRate;
                maskCriticalDamage = usedMask.CriticalDamage;
            }
            
            long result = ( long ) ( DataPoint.CurrentDamage * _result * maskDamage );
            isCri = false;
            float randomCriCompare = UnityEngine.Random.Range( 0.0f, 1.0f );
            // A rate of exactly 1, which is also the no-mask default, adds no critical chance.
            if( maskCriticalRate == 1 ) {
                maskCriticalRate = 0;
            }
            if( randomCriCompare <= DataPoint.CurrentCriticalRate + maskCriticalRate ) {
                result = ( long ) ( result * DataPoint.CurrentCriticalDamage * maskCriticalDamage );
                isCri = true;
            }
            // A ±10% spread; each long cast truncates toward zero.
            float randomDefaultSkillDamages = UnityEngine.Random.Range( 0.9f, 1.1f );
            return ( long ) ( result * randomDefaultSkillDamages );
        }
    }

}
