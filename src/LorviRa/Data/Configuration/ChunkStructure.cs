/*
 * Serializable data describing a named chunk structure as an ordered array of steps, each holding
 * pairs of integer convertor indices. LevelOrderingChunkDatabaseConfig finds a structure by
 * matching Name against a chunk config's name.
 */
using System;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    [System.Serializable]
    public class ChunkStructureStep
    {
        public ConvActions[] convActions;
    }

    [System.Serializable]
    public class ConvActions
    {
        public int CurConvertor;
        public int ConvOutput;

        public ConvActions (int CurConv, int OutConv)
        {
            CurConvertor = CurConv;
            ConvOutput = OutConv;
        }

    }

    [System.Serializable]
    public class ChunkStructure
    {
        public String Name;
        public ChunkStructureStep[] steps;
    }
}
