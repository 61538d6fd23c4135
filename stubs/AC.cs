// Stand-in for Adventure Creator (AC): inventory, local variables, menus, hotspots, action lists and save slots.
using System.Text.Json;
using UnityEngine;

namespace AC {
  public static class KickStarter {
    public static readonly RuntimeInventory runtimeInventory = new();
    public static readonly SaveSystem saveSystem = new();
  }

  public class InvItem { public int id; }

  public class RuntimeInventory {
    public List<InvItem> items = new();
    public InvItem GetItem(int id) => items.Find(i => i.id == id);
    public bool IsItemCarried(InvItem item) => item != null && items.Contains(item);
    public void Add(int id) => items.Add(new InvItem { id = id });
  }

  public static class LocalVariables {
    public static Dictionary<int, int> values = new();
    public static int GetIntegerValue(int id) => values.GetValueOrDefault(id);
    public static void SetIntegerValue(int id, int value) => values[id] = value;
  }

  public static class PlayerMenus {
    public static readonly List<Menu> menus = new();
    public static Menu GetMenuWithName(string title) => menus.Find(m => m.title == title);
  }

  public class Menu {
    public string title;
    public GameObject canvas;
    public void TurnOn() => canvas.SetActive(true);
    /// <summary>
    /// doFade is ignored here and the menu hides at once, whereas Adventure Creator fades the menu
    /// out when doFade is true.
    /// </summary>
    public void TurnOff(bool doFade) => canvas.SetActive(false);
    public bool IsOn() => canvas.activeSelf;
  }

  public class Hotspot : MonoBehaviour {
    bool _on = true;
    public void TurnOn() => _on = true;
    public void TurnOff() => _on = false;
    public bool IsOn() => _on;
  }

  public class ActionListAsset { public readonly List<System.Action> actions = new(); }

  public static class AdvGame {
    public static void RunActionListAsset(ActionListAsset actionListAsset) => actionListAsset.actions.ForEach(a => a());
  }

  public class SaveSystem {
    record Save(List<int> Items, Dictionary<int, int> Variables);

    static string SlotPath(int slot) => Path.Combine(Application.persistentDataPath, $"save{slot}.json");

    public void SaveSaveGame(int slot) {
      File.WriteAllText(SlotPath(slot), JsonSerializer.Serialize(new Save(KickStarter.runtimeInventory.items.ConvertAll(i => i.id), LocalVariables.values)));
    }

    public void LoadSaveGame(int slot) {
      if (!File.Exists(SlotPath(slot))) return;
      var save = JsonSerializer.Deserialize<Save>(File.ReadAllText(SlotPath(slot)));
      KickStarter.runtimeInventory.items = save.Items.ConvertAll(id => new InvItem { id = id });
      LocalVariables.values = save.Variables;
    }
  }
}
