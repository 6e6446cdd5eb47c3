using UnityEngine;

public class Attack : MonoBehaviour {

	[SerializeField]
	public string skillname = string.Empty;
	[SerializeField]
	public Vector2 Velocity = Vector2.zero;
    public bool isCri, isForce;
    public float etc_rate = 1.0f;
    public float speed;
	private float _result = 1.0f;
    Mask magicSetting;

    void Awake() {
        magicSetting = Mask.UsedMask();
    }

    void Hide() {
        this.gameObject.SetActive( false );
    }

    public long Damage {
        get {
            _result = 1;

            if( skillname != string.Empty ) {
                if( Skill.CheckById( skillname ) ) {
                    _result = Skill.GetById( skillname ).Rate * etc_rate;
                } else {
                    _result *= etc_rate;
                }
                
                if( magicSetting != null && skillname.Equals( magicSetting.Definition.ActiveSkillName ) ) {
                    _result *= magicSetting.Potency;
                }
            } else {
                _result = 1.0f;
            }

            float minDmg = 1;
            float maxDmg = 1;
            float criDmg = 1;

            if( magicSetting != null ) {
                minDmg = magicSetting.Damage;
                maxDmg = magicSetting.CriticalRate;
                criDmg = magicSetting.CriticalDamage;
            }
            
            long result = ( long ) ( DataPoint.CurrentDamage * _result * minDmg );
            isCri = false;
            float randomCriCompare = UnityEngine.Random.Range( 0.0f, 1.0f );
            if( maxDmg == 1 ) {
                maxDmg = 0;
            }
            if( randomCriCompare <= DataPoint.CurrentCriticalRate + maxDmg ) {
                result = ( long ) ( result * DataPoint.CurrentCriticalDamage * criDmg );
                isCri = true;
            }
            float randomDefaultSkillDamages = UnityEngine.Random.Range( 0.9f, 1.1f );
            return ( long ) ( result * randomDefaultSkillDamages );
        }
    }

}
