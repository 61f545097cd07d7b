/// <summary>
/// Empty subclass: runs WaveManager's waves and victory exactly as they are.
/// </summary>
public class WaveManager_2 : WaveManager {}
