using Godot;

/// <summary>
/// Autoload node for the persisted options. Loads the options file, re-applies
/// it to the live subsystems and keeps them in sync with runtime changes.
/// </summary>
public partial class OptionsAutoload : Node
{
    [Signal]
    public delegate void OptionChangedEventHandler(string name, Variant value);

    public override void _EnterTree()
    {
        // Load runs in _EnterTree so values exist before other nodes' _Ready; applying waits for
        // _Ready, once subsystems are up.
        GameOptions.Load();
        GameOptions.Changed += OnChanged;
    }

    public override void _Ready()
    {
        GameOptions.ApplyAll();
    }

    public override void _ExitTree()
    {
        GameOptions.Changed -= OnChanged;
    }

    void OnChanged(string name, Variant value)
    {
        // Forwards the static C# event as a Godot signal so menus can connect in the editor.
        if (IsInstanceValid(this)) EmitSignal(SignalName.OptionChanged, name, value);
    }

    public override void _Notification(int what)
    {
        // A final save on window close catches changes made with save set to false.
        if (what == NotificationWMCloseRequest) GameOptions.Save();
    }

    // ---- Convenience API for the menus ------------------------------------
    public Variant GetOption(string name) => GameOptions.Get(name);

    public void SetOption(string name, Variant value) => GameOptions.Set(name, value);

    public bool HasOption(string name) => GameOptions.Has(name);

    public void Save() => GameOptions.Save();
}
