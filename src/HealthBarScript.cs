/*
 * Resizes a health bar to match the global health value. The first child is scaled along x between
 * a start length and its initial length, and this object is shifted left so the bar shrinks from
 * one side. Start records full health and the original position, so it must run before any
 * ReduceHealth call.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour
{
    private float TotalHealth;
    private float healthPercent = 0;
    // in percentage

    private double BarLength;
    private double toIncrementSize;
    private double Bar_CurrentLength;
    private double BarLength2;

    public  double GreenbarObj_Length;
    
    private double Bar_StartLength = 0.005974398;
    private double GreenbarObj_CurrentPos;
    private double GreenBarObj_NewPos_x;
    private double GreenBarObj_OriginalPos_x;

    private Transform Greenbar_transform;
    private Transform GreenbarObj_transform;
    private Animation HealthBar_animation;

    void Awake()
    {
        Greenbar_transform = transform.GetChild(0).GetComponent<Transform>();
        GreenbarObj_transform = transform;
    }

    // Use this for initialization
    void Start()
    {
        TotalHealth = StaticVariables.mHealth;
        GreenBarObj_OriginalPos_x = GreenbarObj_transform.position.x;

        // The span between the child's initial x scale and the start length, kept positive.
        BarLength2 = Greenbar_transform.localScale.x - Bar_StartLength;

        if (BarLength2 < 0)
            BarLength2 *= -1;
    }

    public void ReduceHealth()
    {
        // Example: 30 of 100 health gives 30 percent, so the child's x scale becomes start plus
        // 0.3 of the span, and this object moves left by GreenbarObj_Length*70*0.5/100, which is
        // 0.35 of that length.
        healthPercent = (StaticVariables.mHealth/TotalHealth) * 100;

        toIncrementSize = (BarLength2*healthPercent)/100;
        GreenBarObj_NewPos_x = GreenbarObj_Length * ((100 - healthPercent) * 0.5f) / 100;

        Bar_CurrentLength = Bar_StartLength + toIncrementSize;

        Greenbar_transform.localScale = new Vector3((float) Bar_CurrentLength, 1f, 1f);
        GreenbarObj_transform.position = new Vector3((float)(GreenBarObj_OriginalPos_x - GreenBarObj_NewPos_x),
                                                     GreenbarObj_transform.position.y,
                                                     GreenbarObj_transform.position.z);

        Greenbar_transform.animation.Play();

    }

    public void ReduceHealth(int value)
    {
        print(StaticVariables.mHealth);
        // Here the percentage comes from a single unit of health, e.g. 1 of 50 gives 2 percent.
        healthPercent = (1 / TotalHealth) * 100;

        toIncrementSize = (BarLength2 * healthPercent) / 100;
        GreenBarObj_NewPos_x = GreenbarObj_Length * ((100 - healthPercent) * 0.5f) / 100;

        Bar_CurrentLength = Bar_StartLength + toIncrementSize;

        Greenbar_transform.localScale = new Vector3((float)Bar_CurrentLength, 1f, 1f);
        GreenbarObj_transform.position = new Vector3((float)(GreenBarObj_OriginalPos_x - GreenBarObj_NewPos_x),
                                                     GreenbarObj_transform.position.y,
                                                     GreenbarObj_transform.position.z);

        Greenbar_transform.animation.Play();

    }
}
