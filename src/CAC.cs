/*
 * Static shortcuts to singleton instances. Each property reads SingletonCustom<T>.Instance again
 * on every access, with no cached value. MAI and CAI go through the MainCharacterManager singleton
 * to its MetaAi and CpuAi, and SDD uses SchoolDetailsDialog's own static Instance.
 */
using UnityEngine;

public class CAC
{
    public static FieldManager FM
    {
        get { return SingletonCustom<FieldManager>.Instance; }
    }

    public static GameUiManager GUM
    {
        get { return SingletonCustom<GameUiManager>.Instance; }
    }

    public static MainGameManager MGM
    {
        get { return SingletonCustom<MainGameManager>.Instance; }
    }

    public static ControllerManager CM
    {
        get { return SingletonCustom<ControllerManager>.Instance; }
    }

    public static MainCharacterManager MCM
    {
        get { return SingletonCustom<MainCharacterManager>.Instance; }
    }

    public static MetaArtificialIntelligence MAI
    {
        get { return SingletonCustom<MainCharacterManager>.Instance.MetaAi; }
    }

    public static CpuArtificialIntelligence CAI
    {
        get { return SingletonCustom<MainCharacterManager>.Instance.CpuAi; }
    }

    public static CharacterNameManager CNM
    {
        get { return SingletonCustom<CharacterNameManager>.Instance; }
    }

    public static AudioManager AM
    {
        get { return SingletonCustom<AudioManager>.Instance; }
    }

    public static SchoolDetailsDialog SDD
    {
        get { return SchoolDetailsDialog.Instance; }
    }

    public static UniformListManager ULM
    {
        get { return SingletonCustom<UniformListManager>.Instance; }
    }

    public static TutorialManager TM
    {
        get { return SingletonCustom<TutorialManager>.Instance; }
    }
}
