/*
 * Plays the tennis weapon's trial animation. One second after Start, and then every ShotPeriod
 * seconds, Shot fires one clone of the Tenis template from ShotPoint for each angle in ShotAngles,
 * rotated about z and shot with Force.
 */
using UnityEngine;
using UnityEngine.UI;
public class TenisTrialAnimationController : MonoBehaviour
{
    public float ShotPeriod;
    public float Force;
    public float[] ShotAngles;
    public Transform ShotPoint;
    public Transform EndPoint;
    public ArrowController Tenis;
    private void Start()
    {
        InvokeRepeating("Shot", 1f, ShotPeriod);
    }
    public void Shot()
    {
        foreach (var shotAngle in ShotAngles)
        {
            ArrowController NewTenis =  Instantiate(Tenis, transform, false);
            NewTenis.transform.position = ShotPoint.position;
            NewTenis.transform.rotation = Quaternion.Euler(0,0,shotAngle);
            // Trails are cleared after the clone moves to ShotPoint, so no streak is drawn from
            // the template's position.
            var trails = NewTenis.GetComponentsInChildren<TrailRenderer>(true);
            foreach (var trail in trails)
            {
                trail.Clear();
            }
            NewTenis.gameObject.SetActive(true);
            NewTenis.shot(Force);
            // Once a clone passes EndPoint on x, its body turns static, its Image hides and its
            // particles stop. The finish handler destroys the clone when this tween, which runs
            // for ShotPeriod, ends.
            var tweenAction = TweenAction.addTweenAction(NewTenis.gameObject, (value) =>
            {
                if (NewTenis.transform.position.x > EndPoint.position.x)
                {
                    NewTenis.GetComponentInChildren<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    NewTenis.GetComponentInChildren<Image>().enabled = false;
                    var particles = NewTenis.GetComponentsInChildren<ParticleSystem>(true);
                    foreach (var particle in particles)
                    {
                        particle.Stop();
                    }
                }
            }, new Vector2(0f, 1f), ShotPeriod);
            tweenAction.onFinish = (() =>
            {
                Destroy(NewTenis.gameObject);
            });
        }
    }
}
