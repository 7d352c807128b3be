namespace weldaVo.Worksite.Common.EmailAssist
{
}
