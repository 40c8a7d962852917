/*
 * Moves a projectile launched by Shoot and resolves its hit on the boss. Shoot sets a velocity
 * from a direction and a per-type speed and schedules the object's destruction. The collision
 * handler damages and scores against the boss taken from GameManager, starts its hurt pose, then
 * applies a type-specific effect at the first contact point. The projectile is deactivated on
 * every collision, whether or not it hit the boss.
 */
using UnityEngine;

public class GameBomb : MonoBehaviour {

    private int bulletType;
    private AudioSource audio;

    private void Awake()
    {
        audio = GetComponent<AudioSource>();     
    }

    public void Shoot(float x,float y,int type) {
        Rigidbody2D rgb = GetComponent<Rigidbody2D>();
        // A kinematic body keeps the velocity set below and is not moved by gravity or collision
        // forces.
        rgb.isKinematic = true;
        bulletType = type;
        // The speed scales both components and the direction is not normalized here, so (0.6, 0.8)
        // with speed 10 gives a velocity of (6, 8).
        int speed = GameData.BOMBSPEED[type];
        rgb.velocity = new Vector2(x * speed, y* speed);
        Destroy(gameObject,GameData.BOMBDESTORY);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Boss")) {
            GameBoss boss = GameManager.GetInstance().GetGameBoss();
            if (boss != null) {
                GameUtils.PlayResSound(audio, GameData.EXPLOSION);
                // Damage and score use the PAO entry whatever the projectile type.
                boss.AddHurt(GameData.HURTS[GameData.PAO]);
                GameManager.GetInstance().AddScore(GameData.SCORES[GameData.PAO]);
                boss.CorChangePose();
                Vector2 pos = coll.contacts[0].point;
                // BULLETB explodes and BULLETA calls CreatePa, while other types only deal damage.
                if (bulletType == GameData.BULLETB)
                {
                    Bomb(pos);
                }
                else if (bulletType == GameData.BULLETA) {
                    GameUtils.CreatePa(new Vector3(pos.x,pos.y,0));
                }
            }
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 爆炸效果
    /// </summary>
    /// <param name="pos"></param>

    private void Bomb(Vector2 pos) {

        // Returns with no effect when the prefab can't be loaded; otherwise the spawned explosion
        // is removed after one second.
        GameObject pre = Resources.Load("Prefabs/Effects/Explosion") as GameObject;
        if (pre == null)
        {
            return;
        }
        GameObject obj = Instantiate(pre,new Vector3(pos.x,pos.y,0),Quaternion.identity) as GameObject;
        Destroy(obj, 1f);

       
    }
}
