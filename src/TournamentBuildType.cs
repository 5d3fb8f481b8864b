/*
 * Exposes one static, writable TournamentBuildTypeEnum value shared program-wide.
 */
using UnityEngine;

public static class TournamentBuildType {

	public static TournamentBuildTypeEnum Type;
}
