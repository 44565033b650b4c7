/*
 * Models a generator fed by several circuit connectors, observing each one. When a connector
 * reports power, all connectors are checked, and the generator powers up only if every one is
 * powered. When a connector reports loss, the generator shuts down: it powers down its electrified
 * objects, tells the minigame controller, switches the console symbols to the failure set and
 * hides the arc. Powering up changes only the flag, symbols and arc; the electrified objects stay
 * off until PowerUpElectrifiedObjects is called separately.
 */
using System.Collections.Generic;
using UnityEngine;

public class UndergroundGenerator : SubjectObserver
{
    protected const string GENERATOR_POWER_UP_INACTIVE_SYMBOL           = "ConsoleBlueOff";
    protected const string GENERATOR_POWER_UP_ACTIVATED_SYMBOL          = "ConsoleBlueOn";
    protected const string GENERATOR_POWER_DOWN_INACTIVE_SYMBOL         = "ConsoleRedOff";
    protected const string GENERATOR_POWER_DOWN_ACTIVATED_SYMBOL        = "ConsoleRedOn";
    protected const string GENERATOR_POWER_UP_INACTIVE_SYMBOL_FRONT     = "ConsoleBlueOffCenter";
    protected const string GENERATOR_POWER_UP_ACTIVATED_SYMBOL_FRONT    = "ConsoleBlueOnCenter";
    protected const string GENERATOR_POWER_DOWN_INACTIVE_SYMBOL_FRONT   = "ConsoleRedOffCenter";
    protected const string GENERATOR_POWER_DOWN_ACTIVATED_SYMBOL_FRONT  = "ConsoleRedOnCenter";

    /// <summary>
    /// Selects the Center variants of the console sprite names, for example ConsoleBlueOnCenter
    /// instead of ConsoleBlueOn.
    /// </summary>
    [SerializeField] protected bool                                     m_IsMiddleGenerator;
    [SerializeField] protected LandanoSprite                              m_PowerFailureSymbol;
    [SerializeField] protected LandanoSprite                              m_PowerOnSymbol;
    [SerializeField] protected LandanoSprite                              m_GeneratorBox;
    [SerializeField] protected Transform                                m_LightningAnchor1;
    [SerializeField] protected Transform                                m_LightningAnchor2;
    [SerializeField] private List<CircuitConnector>                     m_Connectors                    = new List<CircuitConnector>();
    [SerializeField] private List<ElectrifiedObject>                    m_ElectrifiedObjects            = new List<ElectrifiedObject>();

    protected bool m_IsPowerUp;
    protected Lightning m_Lightning;

    public bool IsPoweredUp
    {
        get
        {
            return m_IsPowerUp;
        }
    }

    public List<CircuitConnector> CircuitConnectors
    {
        get
        {
            return m_Connectors;
        }
    }

    public List<CircuitConnector> UnPoweredConnectors
    {
        get
        {
            // FindAll returns a new list on each call, so changes to it do not alter m_Connectors.
            return m_Connectors.FindAll(connector => !connector.IsPoweredUp);
        }
    }

    public Vector3 Position
    {
        get
        {
            // Uses the generator box position when a box is set, and falls back to this object's
            // own transform otherwise.
            if (null != m_GeneratorBox)
            {
                return m_GeneratorBox.transform.position;
            }
            return transform.position;
        }
    }

    protected virtual void Awake()
    {
        m_Connectors.ForEach(delegate (CircuitConnector connector) { connector.RegisterObserver(this); });
        // A lightning arc is instantiated per generator from Resources and parented here, so it is
        // destroyed along with the generator.
        m_Lightning = Instantiate(Resources.Load<Lightning>("Prefabs/common/Lightning"));
        m_Lightning.transform.parent = this.transform;
        // Takes x and y from the first anchor but keeps the prefab's own z.
        m_Lightning.transform.position = new Vector3(m_LightningAnchor1.position.x, m_LightningAnchor1.position.y, m_Lightning.transform.position.z);
        // The arc is wired between the two anchors first and then hidden; PowerUpGeneratorBox
        // reveals it.
        m_Lightning.StartLightning(m_LightningAnchor2.gameObject);
        m_Lightning.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unregistering mirrors the registration in Awake, so a destroyed generator stops
        // receiving connector notifications.
        m_Connectors.ForEach(delegate (CircuitConnector connector) { connector.UnregisterObserver(this); });
    }

    #region OBSERVER
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        if (subject is CircuitConnector)
        {
            // Example: with three connectors, the first two power notifications leave the
            // generator off and the third powers it up; if any one later reports loss, it shuts
            // down.
            if (((CircuitConnector)subject).IsPoweredUp)
            {
                UpdatePowerStatus();
            }
            else
            {
                ShutDown();
            }
        }
    }
    #endregion

    #region POWER
    public virtual void PowerUp()
    {
        m_IsPowerUp = true;
        PowerUpGeneratorBox();
    }

    public virtual void PowerUpGeneratorBox()
    {
        if (m_PowerOnSymbol != null)
        {
            m_PowerOnSymbol.SwitchSprite(m_IsMiddleGenerator ? GENERATOR_POWER_UP_ACTIVATED_SYMBOL_FRONT : GENERATOR_POWER_UP_ACTIVATED_SYMBOL);
        }
        if (m_PowerFailureSymbol != null)
        {
            m_PowerFailureSymbol.SwitchSprite(m_IsMiddleGenerator ? GENERATOR_POWER_DOWN_INACTIVE_SYMBOL_FRONT : GENERATOR_POWER_DOWN_INACTIVE_SYMBOL);
        }
        // ShutDown hides this again when power is lost.
        m_Lightning.gameObject.SetActive(true);
    }

    public virtual void PowerUpElectrifiedObjects()
    {
        m_ElectrifiedObjects.ForEach(delegate (ElectrifiedObject electrifiedObject) { electrifiedObject.OnPowerUp(); });
    }

    public virtual void ShutDown(bool force = false)
    {
        // Repeated loss notifications while already off do nothing unless force is true, so the
        // controller hears of each loss once.
        if (m_IsPowerUp || force)
        {
            m_IsPowerUp = false;
            m_ElectrifiedObjects.ForEach(delegate (ElectrifiedObject electrifiedObject) { electrifiedObject.OnPowerShutDown(); });
            ((BoulderSonarController)MinigameController.Instance).OnGeneratorLostPower();
            if (m_PowerOnSymbol != null)
            {
                m_PowerOnSymbol.SwitchSprite(m_IsMiddleGenerator ? GENERATOR_POWER_UP_INACTIVE_SYMBOL_FRONT : GENERATOR_POWER_UP_INACTIVE_SYMBOL);
            }
            if (m_PowerFailureSymbol != null)
            {
                m_PowerFailureSymbol.SwitchSprite(m_IsMiddleGenerator ? GENERATOR_POWER_DOWN_ACTIVATED_SYMBOL_FRONT : GENERATOR_POWER_DOWN_ACTIVATED_SYMBOL);
            }
            m_Lightning.gameObject.SetActive(false);
        }
    }

    public virtual void ShowHint()
    {
        // Hints show only while the generator is unpowered, whereas HideHint below runs
        // regardless.
        if (!m_IsPowerUp)
        {
            m_ElectrifiedObjects.ForEach(delegate (ElectrifiedObject electrifiedObject) { electrifiedObject.ShowHint(); });
        }
    }

    public virtual void HideHint()
    {
        m_ElectrifiedObjects.ForEach(delegate (ElectrifiedObject electrifiedObject) { electrifiedObject.HideHint(); });
    }

    protected virtual void UpdatePowerStatus()
    {
        // An empty connector list passes this loop, in which case UpdatePowerStatus powers the
        // generator up.
        foreach (CircuitConnector connector in m_Connectors)
        {
            if (!connector.IsPoweredUp)
            {
                // Returns at the first unpowered connector without changing state; this method
                // never shuts the generator down.
                return;
            }
        }

        PowerUp();
    }
    #endregion
}
