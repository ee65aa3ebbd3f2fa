/*
 * Trigger volume that counts the bird in or out of one biome. Each enter adds one to the matching
 * bird.Zones entry and each exit subtracts one. InBiome stays true while that count is above zero,
 * so overlapping volumes of the same biome don't switch it off early. Entering also updates
 * Discord presence with this biome.
 */
using System;
using UnityEngine;

public class BiomeTriggers : MonoBehaviour {
  public enum Biome {
    cave,
    river,
    beach,
    bay,
    snow,
    mountains,
    ocean
  }

  private BirdMovement bird;
  public Biome _BiomeType;

  protected void Awake() {
    bird = BirdMovement.Instance;
  }

  void OnTriggerEnter(Collider col) {
    if(bird == null) {
      bird = BirdMovement.Instance;
    }
    Toggle(true);
    if(DiscordManager.Instance != null) {
      DiscordManager.Instance.UpdatePresence("In Flight", _BiomeType);
    }
  }

  void OnTriggerExit(Collider col) {
    if(bird == null) {
      bird = BirdMovement.Instance;
    }
    Toggle(false);
  }

  void Toggle(bool onOff) {
    // While perched, enters and exits are not counted at all.
    if(bird == null || bird._TrickState == BirdMovement.Tricks.Perch) {
      return;
    }
    int i = 0;
    // Enter maps to +1 and exit to -1.
    if(Convert.ToInt32(onOff) > 0) {
      i = 1;
    } else {
      i = -1;
    }

    // The loop index doubles as the enum ordinal and the Zones index, so bird.Zones must hold at
    // least seven entries in Biome order.
    for(int n = 0; n < 7; n++) {
      if(_BiomeType == ((Biome)n)) {
        bird.Zones[n].activeAreas += i;
        bird.Zones[n].InBiome = bird.Zones[n].activeAreas > 0;
      }
    }
  }
}
