// Names the add-in's files use relative to another namespace: the filing-pane files (namespace DalvaVel) name the
// add-in's classes as EmailAssist.X (relative to weldaVo.Worksite.Common); RedemptionLoader is the add-in's own
// loader (EMM), not the one the Redemption stand-in also carries.
global using EmailAssist = weldaVo.Worksite.Common.EmailAssist;
global using RedemptionLoader = EMM.RedemptionLoader;
