/*
 * Contract for world drivers that are initialised with the list of player managers.
 */
using System.Collections.Generic;

public interface IWorldDriver
{
    void Init(List<PlayerManager> playerManager);    
}
