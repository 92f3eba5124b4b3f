/*
 * Gives one access point to the master-data repositories, each fetched from its GetInstance on
 * first use of the matching property and kept in a field. The ?? pattern calls GetInstance only
 * while the field is null, so later reads return the stored reference.
 */
using MiviTra;
using UnityEngine;

/// <summary>
/// Each context holds its own fields, but for the stage and tips repositories GetInstance returns a
/// single static instance, so every context shares those.
/// </summary>
public class MiviTraContext {
    private BallMasterCacheRepository _ballMasterCacheRepository;
    private BlockMasterCacheRepository _blockMasterCacheRepository;
    private KakoMasterCacheRepository _kakoMasterCacheRepository;
    private KakoiSanMasterCacheRepository _kakoiSanMasterCacheRepository;
    private StageMasterCacheRepository _stageMasterCacheRepository;
    private MissionMasterCacheRepository _missionMasterCacheRepository;
    private ShopItemMasterCacheRepository _shopItemMasterCacheRepository;
    private TipsMasterCacheRepository _tipsMasterCacheRepository;

    /// <summary>
    /// Reading a property can trigger a repository's first load. For StageMasterCacheRepository and
    /// TipsMasterCacheRepository, the constructor that reads and parses the master file runs when
    /// the type is initialized, before GetInstance can return.
    /// </summary>
    public BallMasterCacheRepository BallMasterCacheRepository => _ballMasterCacheRepository ??
                                                                  (_ballMasterCacheRepository =
                                                                      BallMasterCacheRepository.GetInstance());

    public BlockMasterCacheRepository BlockMasterCacheRepository => _blockMasterCacheRepository ??
                                                                    (_blockMasterCacheRepository =
                                                                        BlockMasterCacheRepository.GetInstance());

    public KakoMasterCacheRepository KakoMasterCacheRepository => _kakoMasterCacheRepository ??
                                                                  (_kakoMasterCacheRepository =
                                                                      KakoMasterCacheRepository.GetInstance());

    public KakoiSanMasterCacheRepository KakoiSanMasterCacheRepository => _kakoiSanMasterCacheRepository ??
                                                                          (_kakoiSanMasterCacheRepository =
                                                                              KakoiSanMasterCacheRepository.GetInstance
                                                                                  ());

    public StageMasterCacheRepository StageMasterCacheRepository => _stageMasterCacheRepository ??
                                                                    (_stageMasterCacheRepository =
                                                                        StageMasterCacheRepository.GetInstance());

    public MissionMasterCacheRepository MissionMasterCacheRepository => _missionMasterCacheRepository ??
                                                                        (_missionMasterCacheRepository =
                                                                            MissionMasterCacheRepository.GetInstance());

    public ShopItemMasterCacheRepository ShopItemMasterCacheRepository => _shopItemMasterCacheRepository ??
                                                                          (_shopItemMasterCacheRepository =
                                                                              ShopItemMasterCacheRepository.GetInstance
                                                                                  ());

    /// <summary>
    /// StageMasterCacheRepository.FindById throws for an unknown battle and stage pair, while
    /// TipsMasterCacheRepository.FindById returns null, so callers of these two properties handle
    /// misses differently.
    /// </summary>
    public TipsMasterCacheRepository TipsMasterCacheRepository => _tipsMasterCacheRepository ??
                                                                  (_tipsMasterCacheRepository =
                                                                      TipsMasterCacheRepository.GetInstance());
}
