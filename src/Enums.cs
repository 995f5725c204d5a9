/// <summary>
/// The game's enumerations. Avatars index the character list in this order, and SpawnManager compares
/// AllTiles by order: every tile from ICE_PARTICLE_START on is an ice tile.
/// </summary>
public enum Avatars { REGULAR_BOY, REGULAR_GIRL, THIN_MAN_3, SLIM_MAN_3, FAT_GIRL, SLIM_GIRL }

public enum GPGS_FaliedStatus { RETRYING, SUCCESSFUL_EARLIER, WAITING_FOR_ACTIVITY_RESULT }

public enum PlayerStates { PLAYER_IDLE, PLAYER_RUNNING, PLAYER_JUMPING_ON_AIR }

public enum GameStates { FIRST_TIME_PLAYING, CONTINUE_PLAYING, GAMEOVER_MENU }

public enum DifficultyStates { ONE_ABOVE_ONE_BELOW___A, TWO_ABOVE_TWO_BELOW___B }

/// <summary>The int value is how many slots of a sequence at most get the highest candidate.</summary>
public enum DifficultyLimitFrequency { NONE = 0, ONE = 1, TWO = 2, THREE = 3, FOUR = 4 }

public enum AllTiles
{
    RESTING_SNOW_001, COIN_SNOW_001, ROCK_SNOW_001, FIRE_SNOW_001, PIT_SNOW_001, WIRE_SNOW_001,
    ICE_PARTICLE_START, ICE_SPIKE_CAVE_001
}

public enum TileCategory { SNOW, ICE }

public enum Abilities { SPEED_BOOST }

public enum Obstacles { ROCK, FIRE, DEATH_PIT, WIRE, ICE_UNIT, ICE_SPIKE, ICE_SPIKE_DEATH, BROKEN_PLATFORM_SPIKE, CAVE_DISABLER, TRAIL_DISABLER }

public enum PowerUps { MAGNET, SHIELD }

public enum Items { COIN, WARM_CLOTHES, SKI_HAT, LEMON, APPLE, MEAT }

public enum Platforms { NONE = 0, PLATFORM_RESTING = 1, PLATFORM_ICE_BREAKING_CAVE = 11, PLATFORM_ICE_SPIKE_CAVE = 12 }
