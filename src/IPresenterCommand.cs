/*
 * Declares the four slot steps a presenter exposes as commands.
 */
using UnityEngine;

public interface IPresenterCommand
{
    void CommandInitSlot();
    void CommandRunSlot();
    void CommandFindCombsSlot();
    void CommandShowCombsSlot();
}
