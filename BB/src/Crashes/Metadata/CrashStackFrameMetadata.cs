namespace BB.Crashes.Metadata
{
    /// <summary>
    /// One frame of a call stack, given by its address and optionally its machine code.
    /// </summary>
    public sealed class CrashStackFrameMetadata
    {
        /// <summary>
        /// [Required] A hexadecimal number that represents a memory address of the stack frame.
        /// </summary>
        /// <remarks>
        /// For example, 0x0000000180d49230
        /// </remarks>
        public string Address { get; set; }

        /// <summary>
        /// [Required] The instructions executed in a stack frame.
        /// This should only be provided if the source code isn't available.
        /// </summary>
        /// <remarks>
        /// For example,
        /// 48 8b 05 f9 9c ef 06       mov    rax,QWORD PTR [rip+0x6ef9cf9]
        /// 48 85 c0                   test   rax,rax
        /// 74 0d                      je     0x10c100f7c
        /// 48 8b 08                   mov    rcx,QWORD PTR [rax]
        /// 48 8b 79 68                mov    rdi,QWORD PTR [rcx+0x68]
        /// e8 f1 b8 12 00             call   0x10c22a1d0
        /// </remarks>
        public string Code { get; set; }
    }
}
