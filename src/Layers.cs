// Layer numbers, as the scripts use them: cash pickups are on 8, NPCs and vehicles on 12, the ground on 15.
public enum Layers {
	TransparentFX = 1,
	Orb = 8,
	HaveMagnet = 8,
	Player = 11,
	Enemy = 12,
	Powerup = 15
}
