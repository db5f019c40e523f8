/*
 * States of a particle effect; a new particle updates until it waits for deletion.
 */
public enum eParticleState
{
	Update = 0,
	WaitToDelete = 1,
}
