/// <summary>
/// Empty subclass: runs WaveManager's waves and victory exactly as they are.
/// </summary>
public class WaveManager_3_8 : WaveManager {}
