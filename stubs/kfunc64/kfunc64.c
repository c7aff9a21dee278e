/* Stand-in for the USB licence dongle's native library (kfunc64): a dongle that is not plugged in.
   Every command gets the "no device" word, all bits set. IsPresent wants the reply to its second
   call to equal the client ID codes (both 0 here), so 0xFFFF in each half makes the check fail. */
unsigned int KFUNC(unsigned int command, unsigned int arg1, unsigned int arg2, unsigned int arg3)
{
    (void)command; (void)arg1; (void)arg2; (void)arg3;
    return 0xFFFFFFFFu;
}
