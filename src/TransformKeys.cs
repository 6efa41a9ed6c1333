/*
 * Tween between two reference transforms: while enabled, valor grows by elapsed time over tempo,
 * and setValor lerps position, rotation and scale from p1 to p2 by curva(valor), as the aplicar
 * flags allow. At valorDesativacao the tween clamps, disables itself and fires onFinish; a value
 * of zero or less makes it run without end. Each setValor is passed on to every entry in
 * setValues, so linked tweens follow the same value.
 */
using UnityEngine;
using UnityEngine.Events;

public class TransformKeys : MonoBehaviour {

    public Transform p1;
    public Transform p2;
    public AnimationCurve curva = AnimationCurve.Linear(0,0,1,1);
    public float tempo = 1;
    /// <summary>
    /// With tempo = 2 and valorDesativacao = 1 the tween ends after two seconds.
    /// </summary>
    public float valorDesativacao = 1;
    public TransformKeys[] setValues;
    public UnityEvent onFinish;
    public TipoTransform aplicar = new TipoTransform { posicao = true, rotacao = true, escala = false };
    /// <summary>
    /// Serialized though hidden, so the current progress is saved with the object.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    float valor;
    [HideInInspector]
    public bool revertido;

    [System.Serializable]
    public struct TipoTransform
    {
        public bool posicao, rotacao, escala;

        public TipoTransform(bool p, bool r, bool e)
        {
            posicao = p;
            rotacao = r;
            escala = e;
        }
    }

    public void play()
    {
        valor = 0;
        enabled = true;
    }

    /// <summary>
    /// Unlike play, does not restart a tween that is already running.
    /// </summary>
    public void playOnDisabled()
    {
        if (!enabled)
        {
            valor = 0;
            enabled = true;
        }
    }

    void Update()
    {
        valor += Time.deltaTime/tempo;
        if (valorDesativacao > 0 && valor >= valorDesativacao)
        {
            // Clamped so the final pose is exactly curva(valorDesativacao) even on a long frame;
            // onFinish runs before that pose is applied below.
            valor = valorDesativacao;
            enabled = false;
            onFinish.Invoke();
        }
        setValor(valor);
    }

    public float getValor()
    {
        return valor;
    }

    public void setValor(float valor)
    {
        this.valor = valor;
        if (aplicar.posicao)
        {
            transform.position = Vector3.Lerp(p1.position, p2.position, curva.Evaluate(valor));
        }
        if (aplicar.rotacao)
        {
            transform.rotation = Quaternion.Lerp(p1.rotation, p2.rotation, curva.Evaluate(valor));
        }
        if (aplicar.escala)
        {
            transform.localScale = Vector3.Lerp(p1.localScale, p2.localScale, curva.Evaluate(valor));
        }
        // A linked tween must not lead back to this one, or setValor would call itself without
        // end.
        foreach (TransformKeys sv in setValues)
        {
            sv.setValor(valor);
        }
    }
}
